/*
 * Computes each settler's happiness and a settlement-wide average, and warns the player about
 * homeless or critically unhappy settlers. A settler's score starts from a configured default and
 * adds modifiers for housing, sickness, the five consumption needs, profession, values returned by
 * external subscribers, and a global total. That global total is the sum of registered global
 * modifiers plus a curve penalty based on how many settlers are alive. Full passes run when the
 * alive list changes, once at initialization, after a gameplay load, and on each daily consumption
 * interval, which also advances the homelessness and critical-happiness day counters.
 * Single-settler events recompute only that settler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Helpers;
using ElleLia.VF.Notification.Data;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.Utility;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    internal class HappinessSceneManager : LogicManager<ISceneContainer>, IHappinessSceneManager
    {
        public HappinessSceneConfigSO Config { get; }

        private readonly ISaveProjectManager _saveProjectManager;
        
        private ISettlersSceneManager _settlersManager;
        private ISettlementAiSceneManager _settlementAiManager;
        private ISettlersConsumptionSceneManager _consumptionManager;
        private INotificationSceneManager _notificationsManager;
        /// <summary>
        /// Registered global modifiers. AddHappinessModifier keeps each one at most once, so each
        /// counts once per GetGlobalModifiers call.
        /// </summary>
        private List<IGlobalHappinessModifier> _globalHappinessModifier;

        public event Action<ISettlerAiManager> OnHappinessUpdate;
        /// <summary>
        /// Each subscriber returns an int for the given settler. CalculateHappinessForSettler sums
        /// all the returned values into that settler's score.
        /// </summary>
        public event IntDelegate<ISettlerAiManager> OnGetSettlerHappinessModifiers;
        
        public HappinessSceneManager(ISceneContainer p_container, HappinessSceneConfigSO p_config) : base(p_container)
        {
            Config = p_config;
            _globalHappinessModifier = new List<IGlobalHappinessModifier>();
            // The save manager comes from the project container and is resolved here. The
            // scene-level managers are resolved later, in InitializeElement.
            _saveProjectManager = Container.Project.GetElement<ISaveProjectManager>(true);
        }

        public void InitializeElement()
        {
            _settlersManager = Container.GetElement<ISettlersSceneManager>(true);
            _settlementAiManager = Container.GetElement<ISettlementAiSceneManager>(true);
            _consumptionManager = Container.GetElement<ISettlersConsumptionSceneManager>(true);
            _notificationsManager = Container.GetElement<INotificationSceneManager>(true);
            _settlementAiManager.OnAddSettler += SettlerAddedHandler;
            _settlementAiManager.OnAddSettlerToHome += SettlerAddedToHomeHandler;
            _settlementAiManager.OnRemoveSettlerFromHome += SettlerRemovedFromHomeHandler;
            _settlersManager.OnAliveSettlersListUpdate += AliveSettlersListChanged;
            _settlersManager.OnSettlerChangedWorkplace += SettlerChangedWorkplaceHandler;
            _consumptionManager.OnConsumeDailyInterval += DailyConsumeIntervalHandler;
            _saveProjectManager.OnPostGameplayLoad += AfterLoadLogic;
            // The first full pass runs with notifications off, so initializing never prints the
            // homeless or unhappy warnings.
            HappinessCalculation();
        }

        public void DisposeElement()
        {
            // Clearing this event drops every external per-settler modifier, so a later
            // calculation would use only the built-in modifiers.
            OnGetSettlerHappinessModifiers = null;
            _settlementAiManager.OnAddSettler -= SettlerAddedHandler;
            _settlementAiManager.OnAddSettlerToHome -= SettlerAddedToHomeHandler;
            _settlementAiManager.OnRemoveSettlerFromHome -= SettlerRemovedFromHomeHandler;
            _settlersManager.OnAliveSettlersListUpdate -= AliveSettlersListChanged;
            _settlersManager.OnSettlerChangedWorkplace -= SettlerChangedWorkplaceHandler;
            _consumptionManager.OnConsumeDailyInterval -= DailyConsumeIntervalHandler;
            _saveProjectManager.OnPostGameplayLoad -= AfterLoadLogic;
        }
        #region HAPPINESS_MODIFIERS
        public void AddHappinessModifier(IGlobalHappinessModifier p_modifier)
        {
            // Adding a modifier that is already present does nothing, so it is never counted
            // twice.
            if(_globalHappinessModifier.Contains(p_modifier)) return;
            _globalHappinessModifier.Add(p_modifier);
        }

        public void RemoveHappinessModifier(IGlobalHappinessModifier p_modifier)
        {
            _globalHappinessModifier.Remove(p_modifier);
        }
        #endregion HAPPINESS_MODIFIERS

        #region GETTERS
        public HappinessLevelData GetSettlementHappinessLevelData()
        {
            // The stored settlement value is clamped to 0..100 before the lookup. For example, a
            // stored 130 looks up the level whose range contains 100. If no range contains the
            // value, the result is null.
            var settlementHappiness = Mathf.RoundToInt(Mathf.Clamp(Config.SettlementHappiness.Int, 0, 100));
            return Config.HappinessLevels.FirstOrDefault(p_x => MathUtils.IsWithinRange(p_x.Range, settlementHappiness));
        }

        public HappinessLevelData GetHappinessLevelData(int p_happiness)
        {
            // The input is clamped between the lower bound of the first level and the upper bound
            // of the last, which assumes the levels are listed in ascending order. If no range
            // contains the clamped value, the result is null.
            var clamped = Mathf.Clamp(p_happiness, Config.HappinessLevels[0].Range.x, Config.HappinessLevels[^1].Range.y);
            return Config.HappinessLevels.FirstOrDefault(p_x => MathUtils.IsWithinRange(p_x.Range, clamped));
        }

        public int GetSettlementHappiness()
        {
            return Mathf.RoundToInt(Mathf.Clamp(Config.SettlementHappiness.Int, 0, 100));
        }

        public int GetAverageSettlersHappiness(IReadOnlyList<ISettlerAiManager> p_settlers)
        {
            // An empty list yields 0 rather than dividing by zero.
            if (p_settlers.Count == 0)
            {
                return 0;
            }

            var avgH = 0;

            for (var i = 0; i < p_settlers.Count; i++)
            {
                avgH += p_settlers[i].Happiness.Value;
            }

            // Values of 40, 55 and 60 give 155 / 3 = 51.67, which rounds to 52. Settlers flagged
            // IGNORE_HAPPINESS still count, using whatever Happiness value they already hold.
            return Mathf.RoundToInt((float)avgH / p_settlers.Count);
        }
        #endregion GETTERS

        #region EVENT_HANDLERS
        private void AliveSettlersListChanged()
        {
            HappinessCalculation();
        }

        private void SettlerChangedWorkplaceHandler(ISettlerAiManager p_settler)
        {
            // Per-settler updates like this one do not refresh the stored settlement average; only
            // HappinessCalculation does.
            var globalModifiers = GetGlobalModifiers();
            CalculateHappinessForSettler(p_settler, globalModifiers);
        }

        private void DailyConsumeIntervalHandler()
        {
            // Counters are advanced before recalculating, so the housing modifier in this pass
            // already sees today's homelessness day count.
            DailyCriticalStatesUpdate();
            HappinessCalculation(true);
        }
        #endregion EVENT_HANDLERS

        #region HAPPINESS_SYSTEM
        public void ForceHappinessCalculation(bool p_notify)
        {
            HappinessCalculation(p_notify);
        }
        
        private void HappinessCalculation(bool p_notify = false)
        {
            var settlers = _settlersManager.AliveSettlers;
            var globalModifiers = GetGlobalModifiers();
            var hasHomelessSettlers = false;
            var hasUnhappySettlers = false;
            
            // When the list is null or empty, no settler is recalculated and the stored settlement
            // happiness keeps its previous value.
            if (settlers is { Count: > 0 })
            {
                foreach (var settler in settlers)
                {
                    CalculateHappinessForSettler(settler, globalModifiers);

                    // Without notify, the two warning flags stay false, so neither notification
                    // below is sent.
                    if (!p_notify)
                    {
                        continue;
                    }
                    
                    // Settlers flagged IGNORE_NEEDS never count as homeless. Once one homeless
                    // settler is found, the flag short-circuits the check for the rest.
                    if (!settler.Flags.HasFlag(SettlerFlags.IGNORE_NEEDS) && !hasHomelessSettlers)
                    {
                        if (settler.House == null)
                        {
                            hasHomelessSettlers = true;
                        }
                    }
                    
                    if (!settler.Flags.HasFlag(SettlerFlags.IGNORE_HAPPINESS) && !hasUnhappySettlers)
                    {
                        // The critical threshold is the upper bound of the first happiness level.
                        // A settler at exactly that bound counts as unhappy.
                        if (settler.Happiness.Value <= Config.HappinessLevels[0].Range.y)
                        {
                            hasUnhappySettlers = true;
                        }
                    }
                }

                // The average is taken after every settler has been recalculated in this pass.
                Config.SettlementHappiness.Int = GetAverageSettlersHappiness(settlers);
            }
            else
            {
                Debug.Log("No settlers for Happiness Calculation!");
            }

            // At most one homeless warning and one unhappy warning are sent per pass, however many
            // settlers qualify.
            if (hasHomelessSettlers)
            {
                var notification = new DefaultNotification(Config.SettlersAreHomelessText.GetLocalizedString(),
                    p_iconRef: Config.SettlersAreHomelessIcon);
            
                _notificationsManager.Print(notification);
                _notificationsManager.Say(VoiceNotificationType.Upset);
            }

            if (!hasUnhappySettlers)
            {
                return;
            }
            
            var unhappyNotification = new DefaultNotification(                
                Config.SettlersAreCriticallyUnhappy.GetLocalizedString(),
                p_iconRef: Config.SettlersAreCriticallyUnhappyIcon);
            
            _notificationsManager.Print(unhappyNotification);
            _notificationsManager.Say(VoiceNotificationType.Upset);
        }

        private void CalculateHappinessForSettler(ISettlerAiManager settler, int p_globalModifiersTotal)
        {
            // Ignored settlers keep their previous Happiness and level, and OnHappinessUpdate is
            // not raised for them.
            if (settler.Flags.HasFlag(SettlerFlags.IGNORE_HAPPINESS))
            {
                return;
            }
            
            var debugMsg = string.Empty;
            
            // Modifiers are added to the default in a fixed order; each step's text is appended to
            // a per-settler log entry.
            var h = Config.DefaultSettlerHappiness;
            
            h += GetHouseHappinessModifier(settler, out var houseDebugMsg);
            debugMsg += "- " + houseDebugMsg + "\n";
            
            h += GetSicknessHappinessModifier(settler, out var sicknessDebugMsg);
            debugMsg += "- " + sicknessDebugMsg + "\n";

            h += GetConsumptionHappinessModifier(settler, out var consumptionDebugMsg);
            debugMsg += "- " + consumptionDebugMsg + "\n";

            h += GetProfessionHappinessModifier(settler, out var professionDebugMsg);
            debugMsg += "- " + professionDebugMsg + "\n";

            if (OnGetSettlerHappinessModifiers != null)
            {
                // The values from every subscriber are summed.
                var externalH = OnGetSettlerHappinessModifiers.InvokeAllMembers(settler, MathDelegateOperation.SUM);
                h += externalH;
                debugMsg += $"- External: {externalH}\n";
            }

            
            h += p_globalModifiersTotal;
            debugMsg += $"- Global Modifiers: {p_globalModifiersTotal}";
            
            // The raw total can leave the 0..100 range. For example, a default of 50 plus
            // modifiers summing to 65 gives 115, which is stored as 100; a total of -20 becomes 0.
            // The level is looked up from the clamped value.
            settler.Happiness.Value = Mathf.Clamp(h, 0, 100);
            settler.Happiness.HappinessLevel = GetHappinessLevelData(settler.Happiness.Value);

            // The settler's name, level and final value are put at the top of the log entry built
            // above.
            debugMsg = debugMsg.Insert(0,
                $"{settler.BaseInfo.Name} | Happiness: {settler.Happiness.HappinessLevel.Name} ({settler.Happiness.Value}):\n");
            
            Debug.Log(debugMsg);
            
            // Raised only after both Value and HappinessLevel have been updated.
            OnHappinessUpdate?.Invoke(settler);
        }

        /// <summary>
        /// Computed once per pass by the callers, so every settler in a full pass receives the same
        /// global total.
        /// </summary>
        private int GetGlobalModifiers()
        {
            var globalModifiers = 0;

            foreach (var gModifier in _globalHappinessModifier)
            {
                var modifier = gModifier.GetHappinessModifier(Config);
                globalModifiers += modifier;
            }
            
            var settlers = _settlersManager.AliveSettlers;

            if (settlers is {Count: > 0})
            {
                // The curve is evaluated at the alive settler count and floored. For example, -2.3
                // becomes -3, so a fractional penalty rounds toward a larger penalty.
                var settlersModifier = Mathf.FloorToInt(Config.SettlersAmountToHappinessPenalty.Evaluate(_settlersManager.AliveSettlers.Count));
                globalModifiers += settlersModifier;
            }

            return globalModifiers;
        }
        #endregion HAPPINESS_SYSTEM
        
        #region CONSUMPTION_MODIFICATIONS
        public int GetHouseHappinessModifier(ISettlerAiManager p_settler, out string p_modificationText)
        {
            // While homeless, HousingUnmet is multiplied by the day counter with a floor of 1. A
            // counter of 0 still applies the penalty once; with HousingUnmet -5 and 3 days, the
            // result is -15.
            if (p_settler.House == null)
            {
                p_modificationText =
                    $"Housing: {Config.HousingUnmet * p_settler.Needs.HomelessnessDaysPenalty} (Homeless for {p_settler.Needs.HomelessnessDaysPenalty} days)";

                return Config.HousingUnmet * Mathf.Max(1, p_settler.Needs.HomelessnessDaysPenalty);
            }
            
            // Blueprints are compared against the two configured house blueprints. Any other house
            // blueprint adds 0.
            if (p_settler.House.Construction.Blueprint == Config.SmallHouse)
            {
                p_modificationText = $"Housing: {Config.SmallHouseMet} (Small House)";
                return Config.SmallHouseMet;
            }
            
            if (p_settler.House.Construction.Blueprint == Config.MediumHouse)
            {
                p_modificationText = $"Housing: {Config.MediumHouseMet} (Medium House)";
                return Config.MediumHouseMet;
            }

            p_modificationText = "No Housing Modification";
            return 0;
        }

        public int GetSicknessHappinessModifier(ISettlerAiManager p_settler, out string p_modificationText)
        {
            var h = 0;

            // The first configured entry whose SicknessState matches the settler's current state
            // supplies the modifier.
            h = Config.SicknessHappinessDatas.FirstOrDefault(p_x => p_x.SicknessState == p_settler.Sickness.State)
                .HappinessModifier;

            p_modificationText = $"Sickness: {h} ({p_settler.Sickness.State})";
            return h;
        }

        public int GetConsumptionHappinessModifier(ISettlerAiManager p_settler, out string p_modificationText)
        {
            var fuelH = GetFuelConsumptionHappinessModifier(p_settler);
            var medsH = GetMedsConsumptionHappinessModifier(p_settler);
            var nutritionH = GetNutritionConsumptionHappinessModifier(p_settler);
            var hydrationH = GetHydrationConsumptionHappinessModifier(p_settler);
            var clothingH = GetClothingConsumptionHappinessModifier(p_settler);

            p_modificationText =
                $"Consumption: Fuel ({fuelH}) Meds ({medsH}) Nutrition ({nutritionH}) Hydration ({hydrationH}) Clothing ({clothingH})";

            // The five need modifiers are added with equal weight.
            return fuelH + medsH + nutritionH + hydrationH + clothingH;
        }

        public int GetFuelConsumptionHappinessModifier(ISettlerAiManager p_settler)
        {
            // Mathf.Lerp clamps the consumed fraction to 0..1. With a range of (-10, 5) and 0.2
            // consumed, the value is -10 + 15 × 0.2 = -7.
            var h = Mathf.RoundToInt(Mathf.Lerp(Config.FuelHappinessModifierRange.x,
                Config.FuelHappinessModifierRange.y, p_settler.Needs.Consumption.FuelConsumed));

            // Only negative values are scaled by the critical day counter. For example, -7 over 3
            // days gives -21. A counter of 0 turns a negative value into 0, and positive values
            // are never scaled.
            h = h < 0 ? h*p_settler.Needs.Consumption.CriticalFuelDaysPenalty : h;
            return h;
        }

        public int GetMedsConsumptionHappinessModifier(ISettlerAiManager p_settler)
        {
            var h = Mathf.RoundToInt(Mathf.Lerp(Config.MedsHappinessModifierRange.x,
                Config.MedsHappinessModifierRange.y, p_settler.Needs.Consumption.MedsConsumed));
            
            
            // The same scaling as fuel applies, using the meds day counter.
            h = h < 0 ? h * p_settler.Needs.Consumption.CriticalMedsDaysPenalty : h;
            return h;
        }

        public int GetNutritionConsumptionHappinessModifier(ISettlerAiManager p_settler)
        {
            var h = Mathf.RoundToInt(Mathf.Lerp(Config.NutritionHappinessModifierRange.x,
                Config.NutritionHappinessModifierRange.y, p_settler.Needs.Consumption.NutritionConsumed));
            
            // The same scaling as fuel applies, using the nutrition day counter.
            h = h < 0 ? h * p_settler.Needs.Consumption.CriticalNutritionDaysPenalty : h;
            return h;
        }

        public int GetHydrationConsumptionHappinessModifier(ISettlerAiManager p_settler)
        {
            var h = Mathf.RoundToInt(Mathf.Lerp(Config.HydrationHappinessModifierRange.x,
                Config.HydrationHappinessModifierRange.y, p_settler.Needs.Consumption.HydrationConsumed));
            
            // The same scaling as fuel applies, using the hydration day counter.
            h = h < 0 ? h * p_settler.Needs.Consumption.CriticalHydrationDaysPenalty : h;
            return h;
        }

        public int GetClothingConsumptionHappinessModifier(ISettlerAiManager p_settler)
        {
            var h = Mathf.RoundToInt(Mathf.Lerp(Config.ClothesHappinessModifierRange.x,
                Config.ClothesHappinessModifierRange.y, p_settler.Needs.Consumption.ClothingConsumed));
            
            // The same scaling as fuel applies, using the clothing day counter.
            h = h < 0 ? h*p_settler.Needs.Consumption.CriticalClothingDaysPenalty : h;
            return h;
        }

        public int GetProfessionHappinessModifier(ISettlerAiManager p_settler, out string p_modificationText)
        {
            var workplaceManager = p_settler.Container.GetElement<IWorkplaceAiManager>(false);

            // A missing workplace manager and a manager without a workplace are both treated as
            // having no profession.
            if (workplaceManager is not {Workplace: not null})
            {
                p_modificationText = $"Profession: {Config.ProfessionUnmet} (None)";
                return Config.ProfessionUnmet;
            }

            p_modificationText = $"Profession: {Config.ProfessionMet} ({workplaceManager.Workplace.BuildingConfig.name})";
            return Config.ProfessionMet;
        }
        
        /// <summary>
        /// Runs once per daily consumption interval, before the recalculation. The homelessness
        /// counter grows by one per day without a house while the housing need is enabled, and
        /// resets to 0 otherwise.
        /// </summary>
        private void DailyCriticalStatesUpdate()
        {
            var settlers = _settlersManager.AliveSettlers;
            for (var i = 0; i < settlers.Count; i++)
            {
                var settler = settlers[i];
                if (!settler.Flags.HasFlag(SettlerFlags.IGNORE_NEEDS))
                {
                    // When the housing need is disabled, the counter is reset even for settlers
                    // without a house.
                    if (_consumptionManager.EnableHousingNeed && settler.House == null)
                    {
                        settler.Needs.HomelessnessDaysPenalty++;
                    }
                    else
                    {
                        settler.Needs.HomelessnessDaysPenalty = 0;
                    }
                }

                if (settler.Flags.HasFlag(SettlerFlags.IGNORE_HAPPINESS))
                {
                    continue;
                }
                
                // The comparison uses the Happiness value from the previous calculation, because
                // this runs before the new pass.
                if (settler.Happiness.Value <= Config.HappinessLevels[0].Range.y)
                {
                    settler.Happiness.CriticalHappinessDaysPenalty++;
                }
                else
                {
                    settler.Happiness.CriticalHappinessDaysPenalty = 0;
                }
            }
        }
        #endregion CONSUMPTION_MODIFICATIONS

        #region SETTLERS_MODIFICATIONS
        /// <summary>
        /// A new settler is scored at once, but the settlement average waits for the next full
        /// pass.
        /// </summary>
        private void SettlerAddedHandler(ISettlerAiManager p_settler)
        {
            var globalModifiers = GetGlobalModifiers();
            CalculateHappinessForSettler(p_settler, globalModifiers);
        }

        private void SettlerAddedToHomeHandler(ISettlerAiManager p_settler)
        {
            var globalModifiers = GetGlobalModifiers();
            CalculateHappinessForSettler(p_settler, globalModifiers);
        }

        private void SettlerRemovedFromHomeHandler(ISettlerAiManager p_settler)
        {
            var globalModifiers = GetGlobalModifiers();
            CalculateHappinessForSettler(p_settler, globalModifiers);
        }
        #endregion SETTLERS_MODIFICATIONS

        /// <summary>
        /// After a load, scores are rebuilt from the loaded state without showing warnings.
        /// </summary>
        private void AfterLoadLogic()
        {
            ForceHappinessCalculation(false);
        }
    }
}
