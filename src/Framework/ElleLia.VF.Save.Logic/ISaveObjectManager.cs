/*
 * Object-level save entry point that SaveSceneManager calls; while IsSaveBlocked is true, the
 * object is neither written on save nor loaded from file data.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Save.Logic;

namespace ElleLia.VF.Save.Logic
{
    public interface ISaveObjectManager : ILogicManager<IObjectContainer>
    {
        bool IsSaveBlocked { get; }
        void SetBlockSave(bool p_block);
        void SaveObject(ISaveRegisterController p_register);
        void LoadObject(ILoadRegisterController p_register);
    }
}
