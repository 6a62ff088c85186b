/*
 * Write side of a save register: values are stored by element ID or sequentially, runtime
 * sub-registers are created and given save callbacks, and all runtime entries can be cleared.
 */
using System;

namespace ElleLia.Core.Save.Logic
{
    public interface ISaveRegisterController
    {
        void SetValue<T>(uint p_elementID, T p_value, bool p_runtime = false);
        void SetValue<T>(T p_value);
        Guid CreateRuntimeRegister(string p_id);
        void SubscribeRuntimeRegisterSaveCallback(Guid p_registerGuid, Action<ISaveRegisterController> p_callback);
        void RemoveAllRuntimeElements();
    }
}
