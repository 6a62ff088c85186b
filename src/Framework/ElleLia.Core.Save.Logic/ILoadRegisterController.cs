/*
 * Read side of a save register: values are fetched by element ID or sequentially, and callbacks
 * are subscribed to load nested runtime registers by Guid, or to load any children left unclaimed.
 */
using System;

namespace ElleLia.Core.Save.Logic
{
    public interface ILoadRegisterController
    {
        T GetValue<T>(uint p_elementID, bool p_runtime = false);
        T GetValue<T>();
        void SubscribeRuntimeRegisterLoadCallback(Guid p_registerGuid, Action<ILoadRegisterController> p_callback);
        void SubscribeRuntimeRegisterLoadCallback(Action<ILoadRegisterController> p_callback);
    }
}
