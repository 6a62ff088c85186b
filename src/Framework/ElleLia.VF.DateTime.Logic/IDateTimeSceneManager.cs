/*
 * Declares the scene-level time service: events around a time lapse, access to the current Day and
 * config, creation and clearing of Timers grouped by a publisher object, and a check of the
 * current time against a minute range.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.DateTime.Data;

namespace ElleLia.VF.DateTime.Logic
{
    public interface IDateTimeSceneManager : ILogicManager<ISceneContainer>
    {
        event Action OnBeforeTimeLapse;
        event Action<ulong> OnTimeLapse;

        Day Day { get; }
        DateTimeSceneConfigSO Config { get; }

        Timer CreateTimer(ulong p_durationMinutes, object publisher);
        Timer CreateTimer(ulong p_finishMinute, object publisher, Action p_onComplete);
        void ClearPublisherTimers(object p_publisher, bool p_complete = false);
        bool CompareCurrentTime(float p_fromMinute, float p_toMinute);
    }
}
