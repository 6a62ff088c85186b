/*
 * Holds the game object instance behind a functional object.
 */
using UnityEngine;

namespace ElleLia.VF.Construction.Logic
{
    public class FunctionalObjectReferences
    {
        public GameObject Object { get; }

        public FunctionalObjectReferences(GameObject p_object)
        {
            Object = p_object;
        }
    }
}
