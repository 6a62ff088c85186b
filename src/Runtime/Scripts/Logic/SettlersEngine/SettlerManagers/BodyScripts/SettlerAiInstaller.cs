/*
 * Creates the settler AI manager for this object's container with the configured flags, and
 * applies inspector-set presets to pregenerated settlers. Hair is coloured at once during Install.
 * Body, base info, happiness, needs, sickness and clothing are applied in the manager's
 * OnInitialized event, so they land only after the manager has finished initializing.
 */
using ElleLia.VF.Items.Inventory.Equipment.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    internal class SettlerAiInstaller : ObjectContainerInstaller
    {
        [SerializeField] private bool _isPregenerated;
        [SerializeField, Range(0, 100)] private int _preHappiness = 50;
        [SerializeField] private ClothSetSchemeSO _preClothSet;
        [SerializeField] private SettlerBody _settlerBody;
        [SerializeField] private SettlerBaseInfo _preBaseInfo;
        [SerializeField] private SettlerConsumption _preConsumption;
        [SerializeField] private SicknessState _preSicknessState;
        [SerializeField] private SettlerFlags _flags;
        
        public SettlerBody Body => _settlerBody;

        public override void Install()
        {
            SettlerAiManager manager = new SettlerAiManager(Container, _flags);

            // Settlers that are not pregenerated get their body and base info from whoever builds
            // them, as SettlersSceneManager.CreateSettlerBody does.
            if (!_isPregenerated)
            {
                return;
            }
            
            SettlerBuilder.ColorUpHair(_settlerBody);
            manager.OnInitialized += () =>
            {
                manager.SetBody(_settlerBody);
                manager.SetBaseInfo(_preBaseInfo);
                manager.SetHappiness(_preHappiness);
                manager.SetNeeds(_preConsumption.FuelConsumed, _preConsumption.NutritionConsumed, _preConsumption.HydrationConsumed, _preConsumption.MedsConsumed);
                manager.SetSickness(_preSicknessState);
                manager.EquipCloths(_preClothSet);
            };
        }
    }
}
