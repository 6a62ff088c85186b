/*
 * Serializable wrapper around a string ID that is set in the inspector and read-only at runtime.
 */
using System;
using UnityEngine;

namespace ElleLia.Core.Save.Data
{
    [Serializable]
    public class SaveContainerElementRef
    {
        [SerializeField] private string _id;

        public string ID => _id;
    }
}
