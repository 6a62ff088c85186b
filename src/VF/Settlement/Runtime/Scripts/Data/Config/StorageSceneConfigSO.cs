/*
 * Asset that points the settlement storage scene at one save container element reference asset,
 * exposed read-only.
 */
using ElleLia.Core.Save.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    [CreateAssetMenu(menuName = "Configs/Settlement/Settlement Storage Scene Config")]
    public class StorageSceneConfigSO : ScriptableObject
    {
        [SerializeField] private SaveContainerElementRefSO _saveReference;
        public SaveContainerElementRefSO SaveReference => _saveReference;
    }
}
