/*
 * Connects one object container to the scene save manager: it registers with the scene's
 * ISaveSceneManager on initialize, if one exists, and unregisters on dispose. Saving writes the
 * container Guid into slot 0 and, into slot 1, a map from each savable component's register ID to
 * a runtime register Guid whose callback writes that component. Loading reads the same slots back
 * and hooks each matching component's Load to its runtime register.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Save.Logic;

namespace ElleLia.VF.Save.Logic
{
    public class SaveObjectManager : LogicManager<IObjectContainer>, ISaveObjectManager, IInitializeElement, IDisposeElement
    {
        private ISaveSceneManager _saveSceneManager;

        public bool IsSaveBlocked { get; private set; }

        public SaveObjectManager(IObjectContainer p_container) : base(p_container)
        {
        }

        public void InitializeElement()
        {
            // Both null-conditional steps tolerate a container without a scene, or a scene without
            // a save manager; such an object is then never saved or loaded by the scene.
            _saveSceneManager = Container.Scene?.GetElement<ISaveSceneManager>();
            _saveSceneManager?.RegisterObject(this);
        }

        public void DisposeElement()
        {
            _saveSceneManager?.UnregisterObject(this);
        }

        public void SetBlockSave(bool p_block)
        {
            IsSaveBlocked = p_block;
        }

        public void SaveObject(ISaveRegisterController p_register)
        {
            Dictionary<string, Guid> registers = new Dictionary<string, Guid>();
            foreach (ISavableObjectManager savable in Container.GetElements<ISavableObjectManager>())
            {
                if (savable.CanSaveObject)
                {
                    Guid registerGuid = p_register.CreateRuntimeRegister(savable.SaveRegisterID);
                    p_register.SubscribeRuntimeRegisterSaveCallback(registerGuid, savable.Save);
                    // If two savables share a register ID, the map keeps only the later Guid.
                    registers[savable.SaveRegisterID] = registerGuid;
                }
            }

            p_register.SetValue(0, Container.Guid);
            p_register.SetValue(1, registers);
        }

        public void LoadObject(ILoadRegisterController p_register)
        {
            // The saved Guid is restored only when the container is an ObjectInstaller.
            if (Container is ObjectInstaller objectInstaller)
            {
                objectInstaller.Guid = p_register.GetValue<Guid>(0);
            }

            Dictionary<string, Guid> registers = p_register.GetValue<Dictionary<string, Guid>>(1);
            // With no map in slot 1 there is no component data, and only the Guid is restored.
            if (registers == null)
            {
                return;
            }

            foreach (ISavableObjectManager savable in Container.GetElements<ISavableObjectManager>())
            {
                if (registers.TryGetValue(savable.SaveRegisterID, out Guid registerGuid))
                {
                    p_register.SubscribeRuntimeRegisterLoadCallback(registerGuid, savable.Load);
                }
            }
        }
    }
}
