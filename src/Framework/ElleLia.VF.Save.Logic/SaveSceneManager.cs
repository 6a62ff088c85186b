/*
 * Writes and reads the scene's whole save as one indented JSON file. Two kinds of participant feed
 * it: named registers subscribed as save and load callback pairs, and registered
 * ISaveObjectManager objects keyed by their container Guid. Load hands file entries to the
 * matching participants in one batch and then notifies the project manager. Entries with no
 * current receiver stay pending and are loaded when an object with that Guid registers later.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Identification.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Save.Data;
using UnityEngine;

namespace ElleLia.VF.Save.Logic
{
    public class SaveSceneManager : LogicManager<ISceneContainer>, ISaveSceneManager
    {
        private readonly SaveSceneConfigSO _config;
        /// <summary>
        /// Callback pairs keyed by register ID; only one pair per ID is allowed.
        /// </summary>
        private readonly Dictionary<string, KeyValuePair<Action<ISaveRegisterController>, Action<ILoadRegisterController>>> _registers = new Dictionary<string, KeyValuePair<Action<ISaveRegisterController>, Action<ILoadRegisterController>>>();
        private readonly List<ISaveObjectManager> _objects = new List<ISaveObjectManager>();
        /// <summary>
        /// Loaded entries not yet claimed. The map is replaced on every Load, and each entry is
        /// removed when consumed, so it is applied only once.
        /// </summary>
        private Dictionary<string, SaveRegister> _pendingObjects = new Dictionary<string, SaveRegister>();

        public IGuidSceneManager GuidSceneManager => Container.GetElement<IGuidSceneManager>(true);

        public SaveSceneManager(ISceneContainer p_container, SaveSceneConfigSO p_config) : base(p_container)
        {
            _config = p_config;
        }

        #region ------------ REGISTERS ------------ //

        public void SubscribeRegister(SaveContainerElementRefSO p_reference, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load)
        {
            Subscribe(p_reference.ID, p_save, p_load);
        }

        public void SubscribeRegister(SaveContainerElementRef p_reference, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load)
        {
            Subscribe(p_reference.ID, p_save, p_load);
        }

        public void UnsubscribeRegister(SaveContainerElementRefSO p_reference, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load)
        {
            Unsubscribe(p_reference.ID, p_save, p_load);
        }

        public void UnsubscribeRegister(SaveContainerElementRef p_reference, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load)
        {
            Unsubscribe(p_reference.ID, p_save, p_load);
        }

        public void RegisterObject(ISaveObjectManager p_object)
        {
            _objects.Add(p_object);
            // Objects that register late pick up their data here: an entry that Load left under
            // this object's Guid string is applied at once, unless the object is save-blocked, in
            // which case the entry stays pending.
            if (!p_object.IsSaveBlocked && _pendingObjects.Remove(p_object.Container.Guid.ToString(), out SaveRegister saveRegister))
            {
                RegisterController.Load(new[] { new KeyValuePair<SaveRegister, Action<ILoadRegisterController>>(saveRegister, p_object.LoadObject) });
            }
        }

        public void UnregisterObject(ISaveObjectManager p_object)
        {
            // Pending data is left untouched, so an object that unregisters and registers again
            // can still claim an unconsumed entry.
            _objects.Remove(p_object);
        }

        private void Subscribe(string p_id, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load)
        {
            // A duplicate ID is logged as an error, and the first subscription is kept.
            if (_registers.ContainsKey(p_id))
            {
                Debug.LogError($"Save register \"{p_id}\" is already subscribed!");
                return;
            }

            _registers[p_id] = new KeyValuePair<Action<ISaveRegisterController>, Action<ILoadRegisterController>>(p_save, p_load);
        }

        private void Unsubscribe(string p_id, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load)
        {
            // Removes the entry only when both callbacks equal the stored pair; method-group
            // delegates compare equal when their target and method match.
            if (_registers.TryGetValue(p_id, out var callbacks) && callbacks.Key == p_save && callbacks.Value == p_load)
            {
                _registers.Remove(p_id);
            }
        }

        #endregion

        #region ------------ SAVE AND LOAD ------------ //

        public void Save(string p_path = null)
        {
            SaveFile file = new SaveFile();
            // The count is 0 when there is no project container or no SaveProjectManager element
            // in it.
            SaveProjectManager projectManager = Container.Project?.GetElement<SaveProjectManager>();
            file.SettlersAmount = projectManager?.GetGameSettlersAmount() ?? 0;

            foreach (var register in _registers)
            {
                SaveRegister saveRegister = new SaveRegister();
                RegisterController.Save(saveRegister, register.Value.Key);
                file.Registers[register.Key] = saveRegister;
            }

            // Objects are written after the registers into the same dictionary, each keyed by its
            // container Guid string; blocked objects are left out entirely.
            foreach (ISaveObjectManager saveObject in _objects)
            {
                if (saveObject.IsSaveBlocked)
                {
                    continue;
                }

                SaveRegister saveRegister = new SaveRegister();
                RegisterController.Save(saveRegister, saveObject.SaveObject);
                file.Registers[saveObject.Container.Guid.ToString()] = saveRegister;
            }

            // A passed path takes precedence over the configured one, and a relative path resolves
            // against the current working directory.
            string path = Path.GetFullPath(p_path ?? _config.SavePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(file, new JsonSerializerOptions { WriteIndented = true }));
            Debug.Log($"Game saved to {path}");
        }

        public void Load(string p_path = null)
        {
            string path = Path.GetFullPath(p_path ?? _config.SavePath);
            // If reading or parsing throws, it does so before _pendingObjects is replaced, so the
            // earlier pending data survives.
            SaveFile file = JsonSerializer.Deserialize<SaveFile>(File.ReadAllText(path));

            // Copies the file's entries so they can be consumed one at a time; whatever no
            // register or object claims below stays pending for RegisterObject.
            _pendingObjects = new Dictionary<string, SaveRegister>(file.Registers);
            List<KeyValuePair<SaveRegister, Action<ILoadRegisterController>>> loads = new List<KeyValuePair<SaveRegister, Action<ILoadRegisterController>>>();
            foreach (var register in _registers)
            {
                if (_pendingObjects.Remove(register.Key, out SaveRegister saveRegister))
                {
                    loads.Add(new KeyValuePair<SaveRegister, Action<ILoadRegisterController>>(saveRegister, register.Value.Value));
                }
            }

            foreach (ISaveObjectManager saveObject in _objects)
            {
                if (!saveObject.IsSaveBlocked && _pendingObjects.Remove(saveObject.Container.Guid.ToString(), out SaveRegister saveRegister))
                {
                    loads.Add(new KeyValuePair<SaveRegister, Action<ILoadRegisterController>>(saveRegister, saveObject.LoadObject));
                }
            }

            // The list holds registers first, then objects in registration order, and is passed as
            // a single batch.
            RegisterController.Load(loads);
            // The post-load event fires only after the batch call returns.
            Container.Project?.GetElement<SaveProjectManager>()?.PostGameplayLoad();
            Debug.Log($"Game loaded from {path}");
        }

        #endregion
    }
}
