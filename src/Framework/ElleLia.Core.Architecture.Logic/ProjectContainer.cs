/*
 * Root container for project-wide data and services. Setup wraps the given ScriptableObject assets
 * in a Databases object, passes itself and the installers to InstallContext, and then initializes
 * its elements.
 */
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using UnityEngine;
using Zenject;

namespace ElleLia.Core.Architecture.Logic
{
    public class ProjectContainer : ContainerBehaviour, IProjectContainer
    {
        public IObjectContainer Player { get; set; }
        public Databases Databases { get; private set; }

        public void Setup(IEnumerable<ScriptableObject> p_databases, params ScriptableObjectInstaller[] p_installers)
        {
            Databases = new Databases(p_databases);
            // Databases is assigned before this call, so it is already set while the context is
            // installed.
            InstallContext<IProjectContainer>(this, p_installers);
            InitializeElements();
        }
    }
}
