/*
 * Schedules the departure of settlers whose happiness has stayed critical too long. On every
 * happiness update it compares the settler's critical-days count with the configured leave
 * threshold. On a match it starts a game-time timer with a randomized delay. When the timer fires,
 * it notifies the player with text, icon and voice and removes the settler, unless the settlement
 * no longer holds that settler.
 */
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Notification.Data;
using ElleLia.VF.Settlement.Data;
using ElleLia.Utility;

namespace ElleLia.VF.Settlement.Logic
{
public class SettlersLeavingController
{
    private readonly SettlersSceneConfigSO _config;

    private readonly IHappinessSceneManager _happinessManager;
    private readonly ISettlementAiSceneManager _settlementAiManager;
    private readonly INotificationSceneManager _notificationsManager;
    private readonly IDateTimeSceneManager _dateTimeManager;
    
    
    public SettlersLeavingController(SettlersSceneConfigSO p_config, ISceneContainer p_sceneContainer)
    {
        _config = p_config;
        
        _happinessManager = p_sceneContainer.GetElement<IHappinessSceneManager>();
        _settlementAiManager = p_sceneContainer.GetElement<ISettlementAiSceneManager>();
        _notificationsManager = p_sceneContainer.GetElement<INotificationSceneManager>();
        _dateTimeManager = p_sceneContainer.GetElement<IDateTimeSceneManager>();

        _happinessManager.OnHappinessUpdate += SettlersLeavingCalculation;
    }

    private void SettlersLeavingCalculation(ISettlerAiManager p_settler)
    {
        // Only an exact match starts a timer, so counts above the threshold do nothing here.
        if (p_settler.Happiness.CriticalHappinessDaysPenalty != _happinessManager.Config.CriticalHappinessDaysToLeave)
        {
            return;
        }

        ulong leftDelayMinutes = GetLeftDelayMinutes();
        _dateTimeManager.CreateTimer(leftDelayMinutes, this, () =>
        {
            // The settler may already have been removed during the delay, and skipping here avoids
            // a second removal and a spurious notification.
            if (!_settlementAiManager.Objects.Contains(p_settler))
            {
                return;
            }

            _notificationsManager.Print(new NonRepeatingNotification(_config.SettlersLeavingText.GetLocalizedString(), _config.SettlersLeavingIcon));
            _notificationsManager.Say(VoiceNotificationType.SettlerLeave);
            _settlementAiManager.RemoveSettler(p_settler);
        });
    }

    private ulong GetLeftDelayMinutes()
    {
        float delayMultiplier = MathUtils.GetWithinRange(_config.SettlersLeavingDelayRangeMultiplier);
        // Returns current total game minutes plus the configured delay scaled by a random
        // multiplier, for example 1000 + 600 × 1.5 = 1900; the ulong cast truncates any fraction.
        return _dateTimeManager.Day.TotalGameMinutes + (ulong)(_config.SettlersLeavingDelayTime.TotalMinutes * delayMultiplier);
    }
}
}
