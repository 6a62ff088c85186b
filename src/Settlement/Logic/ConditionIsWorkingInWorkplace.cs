/*
 * Condition that is true when the character's workplace manager has a workplace assigned,
 * regardless of time or building type.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Extensions;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Settlement.Data;
using GameCreator.Runtime.Common;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [Serializable]
    [Version(1, 0, 2)]
    [Title("Is Working In Workplace")]
    [Category("EVVOVO/Is Working In Workplace")]
    [Image(typeof(IconVector3), ColorTheme.Type.Green)]
    public class ConditionIsWorkingInWorkplace : ObjectContainerCondition<IWorkplaceAiManager>
    {
        protected override string Summary => $"{_character} working in Workplace";

        protected override bool Result(Args p_args, IObjectContainer p_container, IWorkplaceAiManager p_manager)
        {
            // This is only a null check, so a workplace of any kind counts.
            return p_manager.Workplace != null;
        }
    }
}
