/*
 * Scene-wide save hub contract. Systems subscribe a save and load callback pair under a register
 * reference, given either as an asset or as a plain reference, and unsubscribe with the same pair.
 * Objects register their ISaveObjectManager so that their data is written and restored under the
 * object's Guid.
 */
using System;
using ElleLia.Core.Identification.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;

namespace ElleLia.VF.Save.Logic
{
    public interface ISaveSceneManager
    {
        IGuidSceneManager GuidSceneManager { get; }
        void SubscribeRegister(SaveContainerElementRefSO p_reference, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load);
        void SubscribeRegister(SaveContainerElementRef p_reference, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load);
        void UnsubscribeRegister(SaveContainerElementRefSO p_reference, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load);
        void UnsubscribeRegister(SaveContainerElementRef p_reference, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load);
        void RegisterObject(ISaveObjectManager p_object);
        void UnregisterObject(ISaveObjectManager p_object);
    }
}
