// Stand-in for UnityEngine.Transform (Unity engine, not available outside Unity).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform _parent;
        internal List<Transform> _children = new List<Transform>();

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        [field: SerializeField] public Vector3 localPosition { get; set; }
        [field: SerializeField] public Quaternion localRotation { get; set; } = Quaternion.identity;
        [field: SerializeField] public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.LossyScale, localPosition);
            set => localPosition = _parent == null ? value : Vector3.Scale(Inverse(_parent.LossyScale), Quaternion.Inverse(_parent.rotation) * (value - _parent.position));
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public int childCount => _children.Count;
        /// <summary>
        /// Multiplies local scales axis by axis and ignores parent rotations, so unlike Unity's
        /// lossyScale and matrices it cannot express skew from rotated parents with non-uniform
        /// scale.
        /// </summary>
        private Vector3 LossyScale => _parent == null ? localScale : Vector3.Scale(_parent.LossyScale, localScale);

        public Transform GetChild(int p_index) => _children[p_index];

        public void SetSiblingIndex(int p_index)
        {
            // Does nothing on a root transform here, whereas Unity reorders root objects within
            // the scene.
            if (_parent != null && _parent._children.Remove(this))
            {
                _parent._children.Insert(Mathf.Clamp(p_index, 0, _parent._children.Count), this);
            }
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetParent(Transform p_parent) => SetParent(p_parent, true);

        public void SetParent(Transform p_parent, bool p_worldPositionStays)
        {
            bool wasActive = gameObject.activeInHierarchy;
            (Vector3 worldPosition, Quaternion worldRotation, Vector3 worldScale) = (position, rotation, LossyScale);
            _parent?._children.Remove(this);
            _parent = p_parent;
            _parent?._children.Add(this);
            if (p_worldPositionStays)
            {
                (position, rotation) = (worldPosition, worldRotation);
                localScale = _parent == null ? worldScale : Vector3.Scale(worldScale, Inverse(_parent.LossyScale));
            }

            Host.Refresh(gameObject, wasActive);
        }

        internal void Replace(Transform p_old)
        {
            (localPosition, localRotation, localScale, _children, _parent) = (p_old.localPosition, p_old.localRotation, p_old.localScale, p_old._children, p_old._parent);
            _children.ForEach(p_child => p_child._parent = this);
            if (_parent != null)
            {
                _parent._children[_parent._children.IndexOf(p_old)] = this;
            }
        }

        private static Vector3 Inverse(Vector3 p_scale) => new Vector3(1f / p_scale.x, 1f / p_scale.y, 1f / p_scale.z);
    }
}
