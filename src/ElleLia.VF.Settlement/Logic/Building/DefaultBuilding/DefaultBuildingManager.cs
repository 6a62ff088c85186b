/*
 * Building manager with a runtime-created default config that can block deconstruction until
 * UnlockDeconstruction is called, saving and loading that lock flag in register slot 0.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Data;

using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public class DefaultBuildingManager : BuildingObjectManager<BuildingConfigSO>, ISavableObjectManager
    {
        private bool _lockDeconstruction;

        public string SaveRegisterID => "acf749c6-a848-40a7-b42b-c362ded059d1";
        public bool CanSaveObject => true;

        /// <summary>
        /// Each instance gets its own freshly created config instance rather than a shared asset.
        /// </summary>
        public DefaultBuildingManager(IObjectContainer p_container, bool p_lockDeconstruction) : base(p_container, ScriptableObject.CreateInstance<BuildingConfigSO>())
        {
            _lockDeconstruction = p_lockDeconstruction;
        }

        public void UnlockDeconstruction()
        {
            _lockDeconstruction = false;
        }

        public override IDeconstructAvailabilityResult GetDeconstructAvailability()
        {
            // While locked, the base class's large-resource check is skipped entirely.
            if (_lockDeconstruction)
            {
                return new UnavailableDeconstructionByGameProgress();
            }

            return base.GetDeconstructAvailability();
        }

        public void Save(ISaveRegisterController p_register)
        {
            p_register.SetValue(0, _lockDeconstruction, true);
        }

        public void Load(ILoadRegisterController p_register)
        {
            // Overwrites the value passed in by the installer, so an unlocked state that was saved
            // stays unlocked after a reload.
            _lockDeconstruction = p_register.GetValue<bool>(0, true);
        }
    }
}
