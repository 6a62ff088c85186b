/*
 * Condition that ignores the workplace manager it receives. It asks the scene's date-time manager
 * whether the current time lies within the work window from the settlers config, passing both
 * bounds as minutes.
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
    [Title("Is Working Hour")]
    [Category("EVVOVO/Is Working Hour")]
    [Image(typeof(IconVector3), ColorTheme.Type.Green)]
    public class ConditionIsWorkingHour : ObjectContainerCondition<IWorkplaceAiManager>
    {
        protected override string Summary => $"Is {_character} in working hours";

        protected override bool Result(Args p_args, IObjectContainer p_container, IWorkplaceAiManager p_manager)
        {
            var a_dateTimeManager = p_container.Scene.GetElement<IDateTimeSceneManager>(true);
            var a_config = p_container.Scene.GetElement<ISettlersSceneManager>(true).Config;

            // TotalMinutes converts each bound to fractional minutes, so 8 hours becomes 480 and
            // 17 hours becomes 1020. How the bounds are compared is decided by CompareCurrentTime.
            return a_dateTimeManager.CompareCurrentTime((float)a_config.MinWorkTime.TotalMinutes, (float)a_config.MaxWorkTime.TotalMinutes);
        }
    }
}
