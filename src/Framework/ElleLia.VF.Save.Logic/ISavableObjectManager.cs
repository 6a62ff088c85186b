/*
 * Per-object component state that SaveObjectManager writes into a runtime register named by
 * SaveRegisterID; it is skipped on save while CanSaveObject is false.
 */
using ElleLia.Core.Save.Logic;

namespace ElleLia.VF.Save.Logic
{
    public interface ISavableObjectManager
    {
        string SaveRegisterID { get; }
        bool CanSaveObject { get; }
        void Save(ISaveRegisterController p_register);
        void Load(ILoadRegisterController p_register);
    }
}
