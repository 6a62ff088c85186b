/*
 * Serializable name-to-GameObject pair, set in the inspector, that UiElement.GetReference searches
 * by Name.
 */
using System;
using UnityEngine;

namespace ElleLia.Core.UI.Data
{
    [Serializable]
    public class UiElementReference
    {
        [SerializeField] private string _name;
        [SerializeField] private GameObject _object;

        public string Name => _name;
        public GameObject Object => _object;
    }
}
