// Stand-in for UnityEngine.GameObject (Unity engine, not available outside Unity).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _inScene;
        private bool _activeSelf = true;

        public GameObject(string p_name = "New Game Object") : this(p_name, true)
        {
        }

        internal GameObject(string p_name, bool p_inScene)
        {
            name = p_name;
            transform = new Transform { gameObject = this };
            _components.Add(transform);
            if (p_inScene)
            {
                Host.Enter(this);
            }
        }

        public Transform transform { get; private set; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _inScene && _activeSelf && (transform._parent == null || transform._parent.gameObject.activeInHierarchy);

        public void SetActive(bool p_value)
        {
            bool wasActive = activeInHierarchy;
            _activeSelf = p_value;
            Host.Refresh(this, wasActive);
        }

        public bool CompareTag(string p_tag) => tag == p_tag;

        /// <summary>
        /// Returns null for an undefined tag; Unity throws for one.
        /// </summary>
        public static GameObject FindWithTag(string p_tag) => Host._objects.FirstOrDefault(p_object => p_object.activeInHierarchy && p_object.CompareTag(p_tag));

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type p_type)
        {
            Component component = (Component)Activator.CreateInstance(p_type, true);
            component.gameObject = this;
            // Any Transform type replaces the current one here; Unity allows this replacement only
            // for RectTransform and refuses a second plain Transform.
            if (component is Transform newTransform)
            {
                newTransform.Replace(transform);
                _components[_components.IndexOf(transform)] = newTransform;
                transform = newTransform;
                return newTransform;
            }

            _components.Add(component);
            Host.Wake(component);
            return component;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => _components.OfType<T>().ToArray();

        public Component GetComponent(Type p_type) => _components.FirstOrDefault(p_type.IsInstanceOfType);

        public bool TryGetComponent<T>(out T p_component)
        {
            p_component = GetComponent<T>();
            return p_component != null;
        }

        public T GetComponentInChildren<T>(bool p_includeInactive = false) => GetComponentsInChildren<T>(p_includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool p_includeInactive = false)
        {
            List<T> result = new List<T>();
            Collect(result, p_includeInactive);
            return result.ToArray();
        }

        private void Collect<T>(List<T> p_result, bool p_includeInactive)
        {
            if (!p_includeInactive && !_activeSelf)
            {
                return;
            }

            p_result.AddRange(_components.OfType<T>());
            foreach (Transform child in transform._children)
            {
                child.gameObject.Collect(p_result, p_includeInactive);
            }
        }
    }
}
