/*
 * MonoBehaviour base that keeps an ordered list of elements, usually managers, and drives their
 * lifecycle from Unity callbacks. Nothing reaches the elements until InitializeElements runs. That
 * call initializes each one in add order, marks the container initialized, and enables the
 * elements if the component is already active. After that, enable and disable pass to switchable
 * elements, guarded so that each toggle happens once. Update ticks every tick element each frame,
 * and OnDestroy disposes them. InstallContext sets up a Zenject SceneContext on the same
 * GameObject and binds the subclass instance into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using UnityEngine;
using Zenject;

namespace ElleLia.Core.Architecture.Logic
{
    public abstract class ContainerBehaviour : MonoBehaviour, IElementsContainer
    {
        /// <summary>
        /// Kept in add order. Type lookups return the earliest match.
        /// </summary>
        private readonly List<object> _elements = new List<object>();
        private SceneContext _context;
        /// <summary>
        /// Prevents a second EnableElement or DisableElement call when Unity's callbacks and
        /// InitializeElements overlap.
        /// </summary>
        private bool _isEnabled;

        protected bool IsInitialized { get; private set; }
        /// <summary>
        /// Valid only after InstallContext. Before that the context is null.
        /// </summary>
        protected DiContainer DiContainer => _context.Container;

        public void AddElement(object p_element)
        {
            _elements.Add(p_element);
        }

        /// <summary>
        /// With p_required, a missing element is logged and throws InvalidOperationException
        /// instead of returning default.
        /// </summary>
        public T GetElement<T>(bool p_required = false)
        {
            T element = FindElement<T>();
            if (element == null && p_required)
            {
                string message = $"{name}: there is no element of type {typeof(T).Name}";
                Debug.LogError(message);
                throw new InvalidOperationException(message);
            }

            return element;
        }

        public IEnumerable<T> GetElements<T>()
        {
            return _elements.OfType<T>();
        }

        /// <summary>
        /// Returns the first element assignable to T, so an element that implements several
        /// interfaces can be found by any of them.
        /// </summary>
        protected virtual T FindElement<T>()
        {
            foreach (object element in _elements)
            {
                if (element is T found)
                {
                    return found;
                }
            }

            return default;
        }

        /// <summary>
        /// Reuses or adds a SceneContext, adds the given asset installers and this GameObject's
        /// MonoInstallers, then binds p_self as TSelf. The binding exists before Install runs, so
        /// the installers' bindings can depend on it.
        /// </summary>
        protected void InstallContext<TSelf>(TSelf p_self, IEnumerable<ScriptableObjectInstaller> p_installers)
        {
            _context = GetComponent<SceneContext>();
            if (_context == null)
            {
                _context = gameObject.AddComponent<SceneContext>();
            }

            // Asset installers are appended without a duplicate check, unlike the MonoInstallers
            // below.
            _context.ScriptableObjectInstallers.AddRange(p_installers);
            foreach (MonoInstaller installer in GetComponents<MonoInstaller>())
            {
                if (!_context.Installers.Contains(installer))
                {
                    _context.Installers.Add(installer);
                }
            }

            _context.Container.Bind<TSelf>().FromInstance(p_self).AsSingle();
            _context.Install();
        }

        protected void InitializeElements()
        {
            // Count is read on every pass, so elements added while others initialize are also
            // visited. A foreach would throw on that change.
            for (int i = 0; i < _elements.Count; i++)
            {
                (_elements[i] as IInitializeElement)?.InitializeElement();
            }

            IsInitialized = true;
            // An OnEnable that ran earlier, while the container was still uninitialized, returned
            // early, so enabling is repeated here.
            if (isActiveAndEnabled)
            {
                OnEnable();
            }
        }

        protected virtual void OnEnable()
        {
            // Skips both before initialization and when the elements are already enabled.
            if (!IsInitialized || _isEnabled)
            {
                return;
            }

            _isEnabled = true;
            for (int i = 0; i < _elements.Count; i++)
            {
                (_elements[i] as ISwitchableElement)?.EnableElement();
            }
        }

        protected virtual void OnDisable()
        {
            if (!_isEnabled)
            {
                return;
            }

            _isEnabled = false;
            for (int i = 0; i < _elements.Count; i++)
            {
                (_elements[i] as ISwitchableElement)?.DisableElement();
            }
        }

        protected virtual void Update()
        {
            if (!IsInitialized)
            {
                return;
            }

            // Re-reads Count each pass, so an element added during a tick is ticked in the same
            // frame.
            for (int i = 0; i < _elements.Count; i++)
            {
                (_elements[i] as ITickElement)?.TickElement();
            }
        }

        protected virtual void OnDestroy()
        {
            // A container that was never initialized disposes nothing.
            if (!IsInitialized)
            {
                return;
            }

            for (int i = 0; i < _elements.Count; i++)
            {
                (_elements[i] as IDisposeElement)?.DisposeElement();
            }
        }
    }
}
