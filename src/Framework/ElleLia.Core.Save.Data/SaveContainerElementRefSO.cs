/*
 * Asset form of a save element reference: a ScriptableObject holding one inspector-set string ID,
 * exposed read-only through ID.
 */
using UnityEngine;

namespace ElleLia.Core.Save.Data
{
    [CreateAssetMenu(menuName = "Save/Save Container Element Ref")]
    public class SaveContainerElementRefSO : ScriptableObject
    {
        [SerializeField] private string _id;

        public string ID => _id;
    }
}
