/*
 * Exposes two inspector-assigned transforms, the rig and the head, as read-only properties.
 */
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    internal class MannequinReferences : MonoBehaviour
    {
        [SerializeField] private Transform _rigTransform;
        [SerializeField] private Transform _headTransform;

        public Transform RigTransform => _rigTransform;
        public Transform HeadTransform => _headTransform;
    }
}
