/*
 * Scene-level container that publishes the instance most recently set up through the static
 * Current. Setup records the project container and installs the scene context, but elements are
 * only initialized in Unity's Start. ObjectInstallers passed to AddObject before IsInitialized is
 * true are queued and initialized right after InitializeElements; later ones are initialized at
 * once.
 */
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using UnityEngine;
using Zenject;

namespace ElleLia.Core.Architecture.Logic
{
    public class SceneContainer : ContainerBehaviour, ISceneContainer
    {
        /// <summary>
        /// Installers that arrived too early. The queue is flushed once, in Start.
        /// </summary>
        private readonly List<ObjectInstaller> _waitingObjects = new List<ObjectInstaller>();

        public static SceneContainer Current { get; private set; }

        public IProjectContainer Project { get; private set; }

        public void Setup(IProjectContainer p_project, params ScriptableObjectInstaller[] p_installers)
        {
            Project = p_project;
            Current = this;
            InstallContext<ISceneContainer>(this, p_installers);
        }

        public T ResolveFromZenject<T>()
        {
            return DiContainer.Resolve<T>();
        }

        public GameObject InstantiatePrefab(GameObject p_prefab, Vector3 p_position, Quaternion p_rotation, Transform p_parent = null)
        {
            return Instantiate(p_prefab, p_position, p_rotation, p_parent);
        }

        internal void AddObject(ObjectInstaller p_object)
        {
            // Once the container is initialized, objects are set up immediately instead of being
            // queued.
            if (IsInitialized)
            {
                p_object.Initialize();
                return;
            }

            _waitingObjects.Add(p_object);
        }

        private void Start()
        {
            InitializeElements();
            foreach (ObjectInstaller waitingObject in _waitingObjects)
            {
                // ObjectInstaller is fetched as a component, so a queued installer whose object
                // was destroyed before Start compares equal to null and is skipped.
                if (waitingObject != null)
                {
                    waitingObject.Initialize();
                }
            }

            _waitingObjects.Clear();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Current is cleared only while it still points here, so a newer scene container that
            // has already replaced it stays registered.
            if (Current == this)
            {
                Current = null;
            }
        }
    }
}
