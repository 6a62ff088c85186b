/*
 * Contract for scene-level settler consumption, which initializes and ticks. It reports current
 * amounts for five needs, holds a read-write toggle per need, and lets subscribers supply float
 * modifiers through events. Consume can be called directly, and events signal each consumption and
 * the daily interval.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Helpers;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    public interface ISettlersConsumptionSceneManager : ILogicManager<ISceneContainer>, IInitializeElement, ITickElement
    {
        SettlersConsumptionConfigSO Config { get; }

        int NutritionAmount { get; }

        int MedsAmount { get; }

        int HydrationAmount { get; }

        int FuelAmount { get; }

        int ClothingAmount { get; }

        /// <summary>
        /// Each need toggle can be read and written; housing has a toggle but no amount property.
        /// </summary>
        bool EnableNutritionNeed { get; set; }

        bool EnableMedsNeed { get; set; }

        bool EnableHydrationNeed { get; set; }

        bool EnableFuelNeed { get; set; }

        bool EnableClothingNeed { get; set; }

        bool EnableHousingNeed { get; set; }

        event Action OnConsume;

        event Action OnConsumeDailyInterval;

        event FloatDelegate OnGetConsumptionModifiers;

        event FloatDelegate OnGetHydrationModifier;

        event FloatDelegate OnGetNutritionModifier;

        void Consume();
    }
}
