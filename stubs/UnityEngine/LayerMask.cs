// Stand-in for UnityEngine.LayerMask (Unity engine, not available outside Unity): a layer name gets the next free layer the first time it is asked for.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        private static readonly List<string> _layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        [SerializeField] private int _mask;

        public static implicit operator int(LayerMask p_mask) => p_mask._mask;

        public static implicit operator LayerMask(int p_mask) => new LayerMask { _mask = p_mask };

        public static int NameToLayer(string p_layerName)
        {
            if (!_layers.Contains(p_layerName))
            {
                _layers.Add(p_layerName);
            }

            return _layers.IndexOf(p_layerName);
        }
    }
}
