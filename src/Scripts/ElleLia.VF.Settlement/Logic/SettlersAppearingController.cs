/*
 * Drives the periodic arrival of new settlers. Enabling starts a game-time timer. Each time it
 * completes, the settlement happiness level decides how many settlers arrive; the controller
 * raises OnAppeared once per settler, plays a sound and prints a notification, then re-arms the
 * timer. Subscribers to OnGetAppearTimeModifier adjust the timer speed. The timer can also be
 * restored from saved data instead of being created fresh.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.Helpers;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Notification.Data;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    public class SettlersAppearingController
    {
        private readonly SettlersSceneConfigSO _config;
        private readonly IDateTimeSceneManager _timeManager;
        private readonly IHappinessSceneManager _happinessManager;
        private readonly INotificationSceneManager _notificationsManager;
        
        public event Action OnEnabled;
        public event Action OnAppeared;
        /// <summary>
        /// The values from all subscribers are summed and added to a base multiplier of 1.
        /// </summary>
        public event FloatDelegate OnGetAppearTimeModifier;

        private bool _enabled;
        public bool Enabled
        {
            get => _enabled;
            set
            {
                // OnEnabled fires only on a false-to-true change. Setting true twice does not
                // create a second timer.
                var skipEnable = _enabled;
                _enabled = value;
                if (_enabled && !skipEnable)
                {
                    OnEnabled?.Invoke();
                }
            }
        }

        private Timer _timer;
        public Timer AppearTimer => _timer;

        public SettlersAppearingController(SettlersSceneConfigSO p_config, ISceneContainer p_sceneContainer)
        {
            _config = p_config;
            _timeManager = p_sceneContainer.GetElement<IDateTimeSceneManager>(true);
            _happinessManager = p_sceneContainer.GetElement<IHappinessSceneManager>(true);
            _notificationsManager = p_sceneContainer.GetElement<INotificationSceneManager>(true);
            
            // Enabling leads to timer creation through this subscription.
            OnEnabled += AppearingEnabledHandler;
        }
        
        internal void Dispose()
        {
            // Clearing OnEnabled also removes the constructor's own handler, so enabling after
            // Dispose no longer starts a timer.
            OnAppeared = null;
            OnEnabled = null;
        }

        public void RefreshTimeMultiplier()
        {
            // Does nothing before a timer exists.
            if (_timer == null)
            {
                return;
            }

            // For example, subscribers returning 0.25 and -0.1 give a multiplier of 1.15. With no
            // subscribers, the multiplier is 1.
            var newTimeMultiplier = 1f + (OnGetAppearTimeModifier?.InvokeAllMembers(MathDelegateOperation.SUM) ?? 0);
            _timer.SetTimeMultiplier(newTimeMultiplier);
        }

        #region TIMER
        private void AppearingEnabledHandler()
        {
            CreateTimer();
        }

        private void AppearTimerHandler()
        {
            // When disabled, the timer is not re-armed, so the cycle stops until Enabled becomes
            // true again.
            if (!_enabled)
            {
                return;
            }

            var settlementHappinessLevel = _happinessManager.GetSettlementHappinessLevelData();
            // The arrival count comes from the level matching the clamped settlement happiness.
            var settlersToAppear = settlementHappinessLevel.NewSettlersArrivingAmount;

            if (settlersToAppear > 0)
            {
                // Each invocation stands for one arriving settler.
                for (var i = 0; i < settlersToAppear; i++)
                {
                    OnAppeared?.Invoke();
                }
                
                _config.SettlersArrivedSfx?.Post(_timeManager.Container.Project.Player.GameObject);
                
                var notification = new NonRepeatingNotification(_config.SettlersArrivedText.GetLocalizedString(),
                    _config.SettlersArrivedIcon);

                _notificationsManager.Print(notification);
            }
            
            // The timer is re-armed even when no settlers arrived this time.
            CreateTimer();
        }
        
        private void CreateTimer()
        {
            // Earlier timers published by this controller are cleared first, so only one appearing
            // timer is active.
            _timeManager.ClearPublisherTimers(this);
            _timer = _timeManager.CreateTimer(_config.SettlersAppearingInterval.TotalMinutes, this);
            _timer.OnComplete += AppearTimerHandler;
            RefreshTimeMultiplier();
        }

        public void LoadTimer(ILoadRegisterController p_register)
        {
            _timeManager.ClearPublisherTimers(this);
            // Restores the saved timer in place of a fresh interval. The same completion handler
            // and multiplier are then applied as in CreateTimer.
            _timer = Timer.LoadAndCreate(p_register, this, _timeManager.Container);
            _timer.OnComplete += AppearTimerHandler;
            RefreshTimeMultiplier();
        }
        #endregion
    }
}
