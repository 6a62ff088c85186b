/*
 * Reads and writes a SaveRegister tree through callbacks. Save hands the caller a controller for
 * the root, then runs each subscribed runtime callback recursively on the matching child, so
 * nested data is written depth-first in subscription order. Load works breadth-first over a queue:
 * children with a subscribed Guid go to their callback, and children nobody claimed are dealt
 * round-robin to the catch-all callbacks. Values are stored as JsonElements, and the parameterless
 * SetValue and GetValue continue from the last element ID used plus one.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using ElleLia.Core.Save.Data;

namespace ElleLia.Core.Save.Logic
{
    public class RegisterController : ISaveRegisterController, ILoadRegisterController
    {
        /// <summary>
        /// Shared by every controller; the converter lets UintID values round-trip as plain
        /// numbers.
        /// </summary>
        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions { Converters = { new UintIDJsonConverter() } };

        private readonly SaveRegister _register;
        private readonly List<KeyValuePair<Guid, Action<ISaveRegisterController>>> _saveCallbacks = new List<KeyValuePair<Guid, Action<ISaveRegisterController>>>();
        private readonly List<KeyValuePair<Guid, Action<ILoadRegisterController>>> _loadCallbacks = new List<KeyValuePair<Guid, Action<ILoadRegisterController>>>();
        private readonly List<Action<ILoadRegisterController>> _anyLoadCallbacks = new List<Action<ILoadRegisterController>>();
        /// <summary>
        /// Cursor for the parameterless overloads. It starts at 0 and becomes ID plus one after
        /// each explicit call, so after SetValue(5, x) a bare SetValue writes key "6".
        /// </summary>
        private uint _nextElementID;

        /// <summary>
        /// Private, so controllers are only created inside Save and Load.
        /// </summary>
        private RegisterController(SaveRegister p_register)
        {
            _register = p_register;
        }

        public static void Save(SaveRegister p_register, Action<ISaveRegisterController> p_callback)
        {
            RegisterController controller = new RegisterController(p_register);
            // The callback runs first so it can create runtime registers and subscribe to them
            // before they are looked up below.
            p_callback(controller);

            foreach (KeyValuePair<Guid, Action<ISaveRegisterController>> callback in controller._saveCallbacks)
            {
                // A Guid with no matching child is skipped; if Guids repeat, Find takes the first
                // child.
                SaveRegister runtime = p_register.Runtime.Find(p_x => p_x.Guid == callback.Key);
                if (runtime != null)
                {
                    Save(runtime, callback.Value);
                }
            }
        }

        public static void Load(IEnumerable<KeyValuePair<SaveRegister, Action<ILoadRegisterController>>> p_loads)
        {
            // A queue rather than recursion: each child is handled only after every register
            // queued before it, level by level.
            Queue<KeyValuePair<SaveRegister, Action<ILoadRegisterController>>> queue = new Queue<KeyValuePair<SaveRegister, Action<ILoadRegisterController>>>(p_loads);
            while (queue.Count > 0)
            {
                KeyValuePair<SaveRegister, Action<ILoadRegisterController>> load = queue.Dequeue();
                RegisterController controller = new RegisterController(load.Key);
                load.Value(controller);

                // Starts as every child; those claimed by Guid are removed below, and the rest go
                // to the catch-all callbacks.
                List<SaveRegister> unclaimed = new List<SaveRegister>(load.Key.Runtime);
                foreach (KeyValuePair<Guid, Action<ILoadRegisterController>> callback in controller._loadCallbacks)
                {
                    SaveRegister runtime = load.Key.Runtime.Find(p_x => p_x.Guid == callback.Key);
                    if (runtime != null)
                    {
                        // If two callbacks subscribe to the same Guid, both queue the child, but
                        // only the first removal has any effect.
                        unclaimed.Remove(runtime);
                        queue.Enqueue(new KeyValuePair<SaveRegister, Action<ILoadRegisterController>>(runtime, callback.Value));
                    }
                }

                // Round-robin: with 3 unclaimed children and 2 catch-all callbacks, children 0 and
                // 2 go to callback 0 and child 1 to callback 1. With no catch-all callback,
                // unclaimed children are never loaded.
                for (int i = 0; i < unclaimed.Count && controller._anyLoadCallbacks.Count > 0; i++)
                {
                    queue.Enqueue(new KeyValuePair<SaveRegister, Action<ILoadRegisterController>>(unclaimed[i], controller._anyLoadCallbacks[i % controller._anyLoadCallbacks.Count]));
                }
            }
        }

        #region ------------ SAVE ------------ //

        public void SetValue<T>(uint p_elementID, T p_value, bool p_runtime = false)
        {
            // Overwrites any earlier value under the same key.
            _register.Values[GetKey(p_elementID, p_runtime)] = JsonSerializer.SerializeToElement(p_value, _options);
            _nextElementID = p_elementID + 1;
        }

        public void SetValue<T>(T p_value)
        {
            // Implicit IDs only line up if Load reads values in the same order, with the same
            // explicit IDs, as Save wrote them. The runtime prefix is never used here.
            SetValue(_nextElementID, p_value);
        }

        public Guid CreateRuntimeRegister(string p_id)
        {
            // Gets a fresh random Guid; the caller must keep the returned value to subscribe a
            // save callback for this child.
            SaveRegister runtime = new SaveRegister { Guid = Guid.NewGuid(), ID = p_id };
            _register.Runtime.Add(runtime);
            return runtime.Guid;
        }

        public void SubscribeRuntimeRegisterSaveCallback(Guid p_registerGuid, Action<ISaveRegisterController> p_callback)
        {
            _saveCallbacks.Add(new KeyValuePair<Guid, Action<ISaveRegisterController>>(p_registerGuid, p_callback));
        }

        public void RemoveAllRuntimeElements()
        {
            // Drops both the children and the save callbacks subscribed so far on this controller.
            _register.Runtime.Clear();
            _saveCallbacks.Clear();
        }

        #endregion

        #region ------------ LOAD ------------ //

        public T GetValue<T>(uint p_elementID, bool p_runtime = false)
        {
            // The cursor advances even when the key is missing.
            _nextElementID = p_elementID + 1;
            // A missing key yields default(T), such as 0 or null; Deserialize throws JsonException
            // when the stored JSON does not fit T.
            return _register.Values.TryGetValue(GetKey(p_elementID, p_runtime), out JsonElement value) ? value.Deserialize<T>(_options) : default;
        }

        public T GetValue<T>()
        {
            return GetValue<T>(_nextElementID);
        }

        public void SubscribeRuntimeRegisterLoadCallback(Guid p_registerGuid, Action<ILoadRegisterController> p_callback)
        {
            _loadCallbacks.Add(new KeyValuePair<Guid, Action<ILoadRegisterController>>(p_registerGuid, p_callback));
        }

        public void SubscribeRuntimeRegisterLoadCallback(Action<ILoadRegisterController> p_callback)
        {
            // Catch-all callbacks receive the children that no Guid subscription claimed; Load
            // deals them out in order.
            _anyLoadCallbacks.Add(p_callback);
        }

        #endregion

        private static string GetKey(uint p_elementID, bool p_runtime)
        {
            // Runtime IDs get an "r" prefix so they never collide with plain ones: element 3 is
            // stored as "3" or as "r3".
            return p_runtime ? "r" + p_elementID : p_elementID.ToString();
        }
    }
}
