/*
 * Tracks, for one settler and one consumption interval, how many units of fuel, meds, nutrition,
 * hydration and clothing durability remain to be consumed. It turns those counters into consumed
 * fractions from 0 to 1 on the settler's needs, which the happiness modifiers then interpolate.
 * ResetConsumption must run first each interval, because it sets the targets and creates the
 * consumed-item lists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    public class SettlerConsumptionController
    {
        public ISettlerAiManager Settler => _settler;

        private readonly ISettlerAiManager _settler;
        private readonly SettlersConsumptionConfigSO _config;
        /// <summary>
        /// Scales every configured usage value before rounding to whole units.
        /// </summary>
        private readonly float _consumptionMultiplier;
        
        public List<Consumption> HouseConsumedItems;
        public List<Consumption> StorageConsumedItems;

        public int FuelToConsumeLeft;
        public int MedsToConsumeLeft;
        public int NutritionToConsumeLeft;
        public int HydrationToConsumeLeft;
        public int ClothingPointsToConsumeLeft;
        public int TotalMedsToConsume;
        public string DebugText;
        
        public SettlerConsumptionController(ISettlerAiManager p_settler, SettlersConsumptionConfigSO p_config, float p_consumptionMultiplier)
        {
            _settler = p_settler;
            _config = p_config;
            _consumptionMultiplier = p_consumptionMultiplier;
        }

        public void ResetConsumption()
        {
            // A null name falls back to an empty string, so the debug text is never null.
            DebugText = Settler.BaseInfo.Name ?? "";

            // All fractions start at 0, meaning nothing consumed, until the update methods run.
            _settler.Needs.Consumption.FuelConsumed = 0;
            _settler.Needs.Consumption.MedsConsumed = 0;
            _settler.Needs.Consumption.NutritionConsumed = 0;
            _settler.Needs.Consumption.HydrationConsumed = 0;
            _settler.Needs.Consumption.ClothingConsumed = 0;
            
            // With FuelUsage 3 and a multiplier of 1.5, the target is RoundToInt(4.5) = 4, because
            // Mathf.RoundToInt rounds halves to the even number.
            FuelToConsumeLeft = Mathf.RoundToInt(_config.FuelUsage * _consumptionMultiplier);
            var medUsage = _config.MedicamentsUsage.FirstOrDefault(x => x.Sickness == _settler.Sickness.State);
            // Meds usage depends on the current sickness state. A state with no configured entry
            // needs 0 meds.
            MedsToConsumeLeft = Mathf.RoundToInt(((medUsage != null) ? medUsage.Usage : 0) * _consumptionMultiplier);
            NutritionToConsumeLeft = Mathf.RoundToInt(_config.NutritionUsage * _consumptionMultiplier);
            HydrationToConsumeLeft = Mathf.RoundToInt(_config.HydrationUsage * _consumptionMultiplier);
            ClothingPointsToConsumeLeft = Mathf.RoundToInt(_config.ClothesDurabilityUsage * _consumptionMultiplier);
            // A snapshot of the meds target, used later as the denominator.
            TotalMedsToConsume = MedsToConsumeLeft;
            
            HouseConsumedItems = new List<Consumption>();
            StorageConsumedItems = new List<Consumption>();
        }
        
        public void UpdateFuelConsumption(bool p_isEnabled = true)
        {
            // When the need is disabled, it counts as fully met.
            if (!p_isEnabled)
            {
                Settler.Needs.Consumption.FuelConsumed = 1;
                return;
            }
            
            // The total is recomputed from config with the same formula as ResetConsumption. With
            // a total of 4 and 1 unit left, the fraction is 1 - 1/4 = 0.75. A total of 0 counts as
            // fully met.
            var fuelTotal = Mathf.RoundToInt(_config.FuelUsage * _consumptionMultiplier);
            Settler.Needs.Consumption.FuelConsumed = fuelTotal > 0 ? 1f - ((float) FuelToConsumeLeft / fuelTotal) : 1f;
        }

        public void UpdateNutritionConsumption(bool p_isEnabled = true)
        {
            if (!p_isEnabled)
            {
                Settler.Needs.Consumption.NutritionConsumed = 1;
                return;
            }
            
            // Same formula as fuel, using nutrition usage.
            var nutritionTotal = Mathf.RoundToInt(_config.NutritionUsage * _consumptionMultiplier);
            Settler.Needs.Consumption.NutritionConsumed = nutritionTotal > 0 ? 1f - ((float) NutritionToConsumeLeft / nutritionTotal) : 1f;
        }

        public void UpdateHydrationConsumption(bool p_isEnabled = true)
        {
            if (!p_isEnabled)
            {
                Settler.Needs.Consumption.HydrationConsumed = 1;
                return;
            }
            
            // Same formula as fuel, using hydration usage.
            var hydrationTotal = Mathf.RoundToInt(_config.HydrationUsage * _consumptionMultiplier);
            Settler.Needs.Consumption.HydrationConsumed = hydrationTotal > 0 ? 1f - ((float) HydrationToConsumeLeft / hydrationTotal) : 1f;
        }

        public void UpdateClothingConsumption(bool p_isEnabled = true)
        {
            if (!p_isEnabled)
            {
                Settler.Needs.Consumption.ClothingConsumed = 1;
                return;
            }
            
            // Same formula as fuel, using clothing durability usage.
            var clothingTotal = Mathf.RoundToInt(_config.ClothesDurabilityUsage * _consumptionMultiplier);
            Settler.Needs.Consumption.ClothingConsumed = clothingTotal > 0 ? 1f - ((float) ClothingPointsToConsumeLeft / clothingTotal) : 1f;
        }

        public void UpdateMedsConsumption(bool p_isEnabled = true)
        {
            if (!p_isEnabled)
            {
                Settler.Needs.Consumption.MedsConsumed = 1;
                return;
            }
            
            // Unlike the other needs, the denominator is the reset-time snapshot, so a later
            // change of sickness state does not alter it. A target of 0 counts as fully met.
            if (TotalMedsToConsume > 0)
            {
                Settler.Needs.Consumption.MedsConsumed = 1f - ((float) MedsToConsumeLeft / TotalMedsToConsume);
                return;
            }
            
            Settler.Needs.Consumption.MedsConsumed = 1f;
        }
    }
}
