// Stand-in for UnityEngine.Component (Unity engine, not available outside Unity).
namespace UnityEngine
{
    public class Component : Object
    {
        internal bool _awoken;
        internal bool _running;
        internal bool _started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject?.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        public T GetComponentInChildren<T>(bool p_includeInactive = false) => gameObject.GetComponentInChildren<T>(p_includeInactive);

        public T[] GetComponentsInChildren<T>(bool p_includeInactive = false) => gameObject.GetComponentsInChildren<T>(p_includeInactive);
    }
}
