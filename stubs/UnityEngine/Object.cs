// Stand-in for UnityEngine.Object (Unity engine, not available outside Unity).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string _name = string.Empty;
        internal bool _destroyed;

        public virtual string name
        {
            // Still readable after destruction; Unity throws for a destroyed object.
            get => _name;
            set => _name = value;
        }

        public static bool operator ==(Object p_a, Object p_b) => IsNull(p_a) ? IsNull(p_b) : !IsNull(p_b) && ReferenceEquals(p_a, p_b);

        public static bool operator !=(Object p_a, Object p_b) => !(p_a == p_b);

        public override bool Equals(object p_other) => this == p_other as Object;

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => $"{name} ({GetType().FullName})";

        public static T Instantiate<T>(T p_original) where T : Object => Clone(p_original, null, null);

        public static T Instantiate<T>(T p_original, Transform p_parent) where T : Object => Clone(p_original, p_parent, null);

        public static T Instantiate<T>(T p_original, Vector3 p_position, Quaternion p_rotation) where T : Object =>
            Clone(p_original, null, (p_position, p_rotation));

        public static T Instantiate<T>(T p_original, Vector3 p_position, Quaternion p_rotation, Transform p_parent) where T : Object =>
            Clone(p_original, p_parent, (p_position, p_rotation));

        public static void Destroy(Object p_object) => Host.Destroy(p_object);

        private static bool IsNull(Object p_object) => ReferenceEquals(p_object, null) || p_object._destroyed;

        private static T Clone<T>(T p_original, Transform p_parent, (Vector3 position, Quaternion rotation)? p_pose) where T : Object
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject source = p_original as GameObject ?? (p_original as Component)?.gameObject;
            if (source == null)
            {
                // A null original fails here with a null reference; Unity throws an
                // ArgumentException instead.
                Object copy = (Object)SerializedData.Create(p_original.GetType());
                SerializedData.CopyFields(p_original, copy, map);
                copy.name = p_original.name + "(Clone)";
                if (copy is ScriptableObject)
                {
                    Host.Call(copy, "Awake");
                    Host.Call(copy, "OnEnable");
                }

                return (T)copy;
            }

            List<(Component, Component)> components = new List<(Component, Component)>();
            GameObject root = CloneNode(source, map, components);
            components.ForEach(p_pair => SerializedData.CopyFields(p_pair.Item1, p_pair.Item2, map));
            root.name = source.name + "(Clone)";
            root.transform.SetParent(p_parent, false);
            if (p_pose != null)
            {
                (root.transform.position, root.transform.rotation) = p_pose.Value;
            }

            Host.Enter(root);
            return (T)map[p_original];
        }

        private static GameObject CloneNode(GameObject p_source, Dictionary<Object, Object> p_map, List<(Component, Component)> p_components)
        {
            GameObject copy = new GameObject(p_source.name, false) { tag = p_source.tag };
            copy.SetActive(p_source.activeSelf);
            p_map[p_source] = copy;
            foreach (Component component in p_source._components)
            {
                Component target = component.GetType() == typeof(Transform) ? copy.transform : copy.AddComponent(component.GetType());
                p_map[component] = target;
                p_components.Add((component, target));
            }

            p_source.transform._children.ForEach(p_child => CloneNode(p_child.gameObject, p_map, p_components).transform.SetParent(copy.transform, false));
            return copy;
        }
    }
}
