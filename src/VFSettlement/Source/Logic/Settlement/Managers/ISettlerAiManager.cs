/*
 * Contract for one settler's AI object, which can be initialized, disposed, switched and saved. It
 * exposes base info, flags, happiness, needs, sickness, attributes and house, raises events for
 * house changes and homelessness, and asks subscribers through OnCanBeHired.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Helpers;
using ElleLia.VF.Items.Inventory.Equipment.Data;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    public interface ISettlerAiManager : ILogicManager<IObjectContainer>, IInitializeElement, IDisposeElement, ISwitchableElement, ISavableObjectManager
    {
        SettlerBaseInfo BaseInfo { get; }

        /// <summary>
        /// Flags and Attributes are read-only, while Happiness, Needs, Sickness and House can be
        /// replaced through setters.
        /// </summary>
        SettlerFlags Flags { get; }
        SettlerHappiness Happiness { get; set; }
        SettlerNeeds Needs { get; set; }

        SettlerSickness Sickness { get; set; }

        SettlerAttributes Attributes { get; }

        IHouseBuildingManager House { get; set; }

        event Action OnHouseChanged;

        event Action OnHomeless;

        event BoolDelegate OnCanBeHired;

        void EquipCloths(ClothSetSchemeSO p_clothSet);

        bool IsWarrior();

        bool CanBeHired();
    }
}
