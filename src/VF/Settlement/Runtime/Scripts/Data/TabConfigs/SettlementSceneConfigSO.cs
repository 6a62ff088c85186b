/*
 * Settlement scene settings: example settlement names, the work points each worker contributes, a
 * save reference, and the icon for moving items to storage.
 */
using ElleLia.Core.Save.Data;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    [CreateAssetMenu(menuName = "Configs/Settlement/Settlement Scene Config")]
    public class SettlementSceneConfigSO : SerializedScriptableObject
    {
        [SerializeField] private string[] _settlementExampleNames;
        /// <summary>
        /// The inspector limits this to 1 through 25, with a default of 10.
        /// </summary>
        [SerializeField, Range(1, 25)] private int _workPointsPerWorker = 10;
        
        /// <summary>
        /// Serialized by Odin instead of Unity, which is why the class derives from
        /// SerializedScriptableObject. The other fields use Unity serialization.
        /// </summary>
        [OdinSerialize] private SaveContainerElementRef _saveReference;
        [SerializeField] private Sprite _moveItemsToStorageIcon;

        public string[] SettlementExampleNames => _settlementExampleNames;
        public int WorkPointsPerWorker => _workPointsPerWorker;
        public SaveContainerElementRef SaveReference => _saveReference;
        public Sprite MoveItemsToStorageIcon => _moveItemsToStorageIcon;
    }
}
