// Stand-in for the Unity player loop (Unity engine, not available outside Unity): the host runs frames and resets the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Object> _toDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<(MonoBehaviour Owner, IEnumerator Routine, int Frame)> _coroutines = new List<(MonoBehaviour, IEnumerator, int)>();

        public static void RunFrame(float p_deltaTime)
        {
            Time.deltaTime = p_deltaTime;
            Time.time += p_deltaTime;
            Time.frameCount++;
            Component[] components = _objects.Where(p_object => p_object.activeInHierarchy).SelectMany(p_object => p_object._components).ToArray();
            foreach (Component component in components.Where(p_component => p_component._running && !p_component._started))
            {
                component._started = true;
                Call(component, "Start");
            }

            // No FixedUpdate or physics step runs here; Unity calls FixedUpdate at fixed intervals
            // before Update.
            Tick(components, "Update");
            StepCoroutines();
            Tick(components, "LateUpdate");
            while (_toDestroy.Count > 0)
            {
                Object[] batch = _toDestroy.ToArray();
                _toDestroy.Clear();
                Array.ForEach(batch, DestroyNow);
            }
        }

        public static void Reset()
        {
            Array.ForEach(_objects.Where(p_object => p_object.transform._parent == null).ToArray(), DestroyNow);
            _objects.Clear();
            _toDestroy.Clear();
            _coroutines.Clear();
            Time.deltaTime = Time.time = Time.frameCount = 0;
            Resources.Clear();
            Random.InitState(0);
        }

        internal static void StartCoroutine(MonoBehaviour p_owner, IEnumerator p_routine)
        {
            if (p_routine.MoveNext())
            {
                _coroutines.Add((p_owner, p_routine, Time.frameCount));
            }
        }

        internal static void StopCoroutines(MonoBehaviour p_owner) => _coroutines.RemoveAll(p_coroutine => p_coroutine.Owner == p_owner);

        internal static void Destroy(Object p_object)
        {
            if (p_object != null && !_toDestroy.Contains(p_object))
            {
                _toDestroy.Add(p_object);
            }
        }

        internal static void Enter(GameObject p_root)
        {
            Register(p_root);
            Refresh(p_root, false);
        }

        internal static void Refresh(GameObject p_gameObject, bool p_wasActive)
        {
            if (p_gameObject.activeInHierarchy != p_wasActive)
            {
                (p_wasActive ? (Action<GameObject>)Deactivate : Activate)(p_gameObject);
            }
        }

        internal static void Wake(Component p_component)
        {
            if (!p_component._awoken && p_component.gameObject.activeInHierarchy)
            {
                p_component._awoken = true;
                Call(p_component, "Awake");
            }

            if (!p_component._running && p_component is not Behaviour { enabled: false } && p_component.gameObject.activeInHierarchy && !p_component._destroyed)
            {
                p_component._running = true;
                Call(p_component, "OnEnable");
            }
        }

        internal static void Sleep(Component p_component)
        {
            if (p_component._running)
            {
                p_component._running = false;
                Call(p_component, "OnDisable");
            }
        }

        internal static void Call(object p_target, string p_method)
        {
            Type type = p_target.GetType();
            if (!_methods.TryGetValue((type, p_method), out MethodInfo method))
            {
                for (Type current = type; current != null && method == null; current = current.BaseType)
                {
                    method = current.GetMethod(p_method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        Type.EmptyTypes);
                }

                _methods[(type, p_method)] = method;
            }

            try
            {
                method?.Invoke(p_target, null);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException);
            }
        }

        private static void Tick(Component[] p_components, string p_method)
        {
            foreach (Component component in p_components.Where(p_component => p_component._running && p_component._started))
            {
                Call(component, p_method);
            }
        }

        private static void StepCoroutines()
        {
            foreach ((MonoBehaviour Owner, IEnumerator Routine, int Frame) coroutine in _coroutines.Where(p_coroutine => p_coroutine.Frame < Time.frameCount).ToArray())
            {
                _coroutines.Remove(coroutine);
                // Whatever the routine yields, it resumes on the next frame; Unity honours waits
                // such as WaitForSeconds and nested coroutines.
                if (!coroutine.Owner._destroyed && coroutine.Routine.MoveNext())
                {
                    _coroutines.Add((coroutine.Owner, coroutine.Routine, Time.frameCount));
                }
            }
        }

        private static void Register(GameObject p_gameObject)
        {
            p_gameObject._inScene = true;
            _objects.Add(p_gameObject);
            p_gameObject.transform._children.ForEach(p_child => Register(p_child.gameObject));
        }

        private static void Activate(GameObject p_gameObject)
        {
            Array.ForEach(p_gameObject._components.ToArray(), Wake);
            Array.ForEach(p_gameObject.transform._children.Where(p_child => p_child.gameObject.activeSelf).ToArray(), p_child => Activate(p_child.gameObject));
        }

        private static void Deactivate(GameObject p_gameObject)
        {
            Array.ForEach(p_gameObject._components.ToArray(), Sleep);
            Array.ForEach(p_gameObject.transform._children.ToArray(), p_child => Deactivate(p_child.gameObject));
        }

        private static void DestroyNow(Object p_object)
        {
            if (p_object is GameObject gameObject && gameObject != null)
            {
                Deactivate(gameObject);
                gameObject.transform._parent?._children.Remove(gameObject.transform);
                Remove(gameObject);
            }
            else if (p_object is Component component && component != null)
            {
                Sleep(component);
                component.gameObject._components.Remove(component);
                Remove(component);
            }
            else if (p_object != null)
            {
                Call(p_object, "OnDisable");
                Call(p_object, "OnDestroy");
                p_object._destroyed = true;
            }
        }

        private static void Remove(Component p_component)
        {
            if (p_component._awoken)
            {
                Call(p_component, "OnDestroy");
            }

            p_component._destroyed = true;
        }

        private static void Remove(GameObject p_gameObject)
        {
            p_gameObject._components.ForEach(Remove);
            Array.ForEach(p_gameObject.transform._children.ToArray(), p_child => Remove(p_child.gameObject));
            _objects.Remove(p_gameObject);
            p_gameObject._destroyed = true;
        }
    }
}
