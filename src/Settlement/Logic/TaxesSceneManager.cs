/*
 * Scene-level tax pool: at each day end it adds alive settlers times TaxPerSettler to the total,
 * plays a sound, shows a notification and raises OnTaxCollected. InitializeElement must run before
 * any collection, because it resolves the managers and subscribes to day end and save
 * registration. DisposeElement undoes both subscriptions and drops every OnTaxCollected listener.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    public class TaxesSceneManager : LogicManager<ISceneContainer>, ITaxesSceneManager
    {
        public TaxesSceneConfigSO Config { get; }

        public event Action<int> OnTaxCollected;

        private INotificationSceneManager _notificationManager;
        private IDateTimeSceneManager _dateTime;
        private ISaveSceneManager _saveManager;
        private ISettlersSceneManager _settlersManager;

        /// <summary>
        /// This total builds up across days until a tax chest moves it to a player and sets it back
        /// to zero.
        /// </summary>
        private int _collectedTaxes;

        public TaxesSceneManager(ISceneContainer p_container, TaxesSceneConfigSO p_config) : base(p_container)
        {
            Config = p_config;
        }

        public void InitializeElement()
        {
            _notificationManager = Container.GetElement<INotificationSceneManager>(true);
            _settlersManager = Container.GetElement<ISettlersSceneManager>(true);
            _dateTime = Container.GetElement<IDateTimeSceneManager>(true);
            _dateTime.Day.OnDayEnd += DayEndHandler;
            _saveManager = Container.GetElement<ISaveSceneManager>(true);
            _saveManager.SubscribeRegister(Config.SaveReference, Save, Load); 
        }

        public void DisposeElement()
        {
            OnTaxCollected = null;

            _dateTime.Day.OnDayEnd -= DayEndHandler;
            _saveManager.UnsubscribeRegister(Config.SaveReference, Save, Load);
        }

        public void Collect()
        {
            var a_incomeToCollect = CalculateTaxIncome();
            _collectedTaxes += a_incomeToCollect;

            Config.CollectedTaxNotificationSfx?.Post(Container.Project.Player.GameObject);

            _notificationManager.Print(new DefaultNotification(Config.CollectedTaxNotification.GetLocalizedString(), Config.CollectedTaxIcon));
            // Listeners receive the running total, not just this day's income.
            OnTaxCollected?.Invoke(_collectedTaxes);
        }

        public int GetTaxes() => _collectedTaxes;

        /// <summary>
        /// Changes the value without raising OnTaxCollected.
        /// </summary>
        public void SetTaxes(int p_value) => _collectedTaxes = p_value;

        public void ModifyTaxes(int p_value) => SetTaxes(_collectedTaxes + p_value);

        /// <summary>
        /// For example, 12 alive settlers with a TaxPerSettler of 5 yield 60.
        /// </summary>
        public int CalculateTaxIncome() => _settlersManager.AliveSettlers.Count * Config.TaxPerSettler;

        private void DayEndHandler() => Collect();

        /// <summary>
        /// Slot 0 is always written as 0 and the total goes into slot 1; Load reads only slot 1.
        /// </summary>
        private void Save(ISaveRegisterController p_register)
        {
            p_register.SetValue(0, 0, true);
            p_register.SetValue(1, _collectedTaxes, true);
        }

        private void Load(ILoadRegisterController p_register)
        {
            _collectedTaxes = p_register.GetValue<int>(1, true);
        }
    }
}
