/*
 * Element container for one scene object, built in Awake. Awake settles the GUID, captures
 * SceneContainer.Current and runs every ObjectContainerInstaller on the GameObject. Without a
 * scene it initializes its elements at once. With one, it registers with the scene and its
 * GuidSceneManager and leaves initialization to Initialize. Enabling waits for Start, so elements
 * are first enabled either in Start or when initialization finishes afterwards. Type lookups fall
 * back to the GameObject's components, and destruction disposes the elements before unregistering
 * the GUID.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Identification.Logic;
using UnityEngine;

namespace ElleLia.Core.Architecture.Logic
{
    public class ObjectInstaller : ContainerBehaviour, IObjectContainer
    {
        /// <summary>
        /// Empty means a new random GUID on each Awake. Any other text must parse as a GUID, or
        /// Guid.Parse throws.
        /// </summary>
        [SerializeField] private string _guid;

        public IObjectContainer ObjectContainer => this;
        public ISceneContainer Scene => _scene;
        public GameObject GameObject => gameObject;
        public Guid Guid { get; set; }

        private SceneContainer _scene;
        /// <summary>
        /// Set in Start. Until then OnEnable does nothing.
        /// </summary>
        private bool _started;

        private void Awake()
        {
            // A GUID already set before Awake is kept.
            if (Guid == Guid.Empty)
            {
                Guid = string.IsNullOrEmpty(_guid) ? Guid.NewGuid() : Guid.Parse(_guid);
            }

            // The scene current at Awake time is kept for the object's whole life.
            _scene = SceneContainer.Current;

            // Installers run in GetComponents order, and each adds its managers as elements.
            foreach (ObjectContainerInstaller installer in GetComponents<ObjectContainerInstaller>())
            {
                installer.Install();
            }

            if (_scene == null)
            {
                InitializeElements();
                return;
            }

            // The GUID manager is optional, and a scene without one still gets the object.
            _scene.GetElement<GuidSceneManager>()?.Register(this);
            _scene.AddObject(this);
        }

        internal void Initialize()
        {
            InitializeElements();
        }

        private void Start()
        {
            _started = true;
            OnEnable();
        }

        /// <summary>
        /// Unity calls OnEnable before Start. This gate defers enabling until Start has run.
        /// </summary>
        protected override void OnEnable()
        {
            if (_started)
            {
                base.OnEnable();
            }
        }

        protected override T FindElement<T>()
        {
            T element = base.FindElement<T>();
            if (element != null)
            {
                return element;
            }

            // Components on the same GameObject that implement T are found even if they were never
            // added as elements.
            foreach (Component component in GetComponents<Component>())
            {
                if (component is T found)
                {
                    return found;
                }
            }

            return default;
        }

        protected override void OnDestroy()
        {
            // Elements are disposed before the GUID is unregistered.
            base.OnDestroy();
            if (_scene != null)
            {
                _scene.GetElement<GuidSceneManager>()?.Unregister(this);
            }
        }
    }
}
