/*
 * Contract for the scene-level happiness manager. It reports settlement-wide happiness and level
 * data, averages happiness over a given settler list, and breaks one settler's happiness into
 * house, sickness, consumption and profession modifiers. Global modifiers are registered and
 * unregistered through Add and Remove. Subscribers can supply per-settler modifiers through an
 * event, and a forced recalculation can optionally notify listeners of OnHappinessUpdate.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Helpers;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    public interface IHappinessSceneManager : ILogicManager<ISceneContainer>, IInitializeElement, IDisposeElement
    {
        HappinessSceneConfigSO Config { get; }

        event Action<ISettlerAiManager> OnHappinessUpdate;

        event IntDelegate<ISettlerAiManager> OnGetSettlerHappinessModifiers;

        int GetSettlementHappiness();

        HappinessLevelData GetSettlementHappinessLevelData();

        HappinessLevelData GetHappinessLevelData(int p_happiness);

        int GetAverageSettlersHappiness(IReadOnlyList<ISettlerAiManager> p_settlers);

        /// <summary>
        /// Because p_modificationText is an out parameter, the language makes implementations
        /// assign it on every return path, so callers always receive a value.
        /// </summary>
        int GetHouseHappinessModifier(ISettlerAiManager p_settler, out string p_modificationText);

        int GetSicknessHappinessModifier(ISettlerAiManager p_settler, out string p_modificationText);

        int GetConsumptionHappinessModifier(ISettlerAiManager p_settler, out string p_modificationText);

        /// <summary>
        /// Unlike the house, sickness, consumption and profession getters, the per-need getters
        /// return only the integer and no text.
        /// </summary>
        int GetFuelConsumptionHappinessModifier(ISettlerAiManager p_settler);

        int GetMedsConsumptionHappinessModifier(ISettlerAiManager p_settler);

        int GetNutritionConsumptionHappinessModifier(ISettlerAiManager p_settler);

        int GetHydrationConsumptionHappinessModifier(ISettlerAiManager p_settler);

        int GetClothingConsumptionHappinessModifier(ISettlerAiManager p_settler);

        int GetProfessionHappinessModifier(ISettlerAiManager p_settler, out string p_modificationText);

        void ForceHappinessCalculation(bool p_notify);

        void AddHappinessModifier(IGlobalHappinessModifier p_modifier);

        void RemoveHappinessModifier(IGlobalHappinessModifier p_modifier);
    }
}
