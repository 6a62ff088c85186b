/*
 * Category asset with an icon, localized name text and a raw type number. TypeID wraps that number
 * in a new UintID on every read.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Items.Data
{
    [CreateAssetMenu(menuName = "Schemes/Items/Item Category")]
    public class ItemCategorySO : ScriptableObject
    {
        [SerializeField] private Sprite _icon;
        [SerializeField] private string _localizedName;
        [SerializeField] private uint _typeID;

        public Sprite Icon => _icon;
        public string LocalizedName => _localizedName;
        public UintID TypeID => new UintID(_typeID);
    }
}
