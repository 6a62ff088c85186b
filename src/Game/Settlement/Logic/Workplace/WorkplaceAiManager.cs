/*
 * Tracks a settler's workplace, its current production order and the game minute it was assigned.
 * The constructor resolves the date-time scene manager, and InitializeElement resolves the settler
 * manager and GameCreator Character from the same object. Only the assignment minute goes through
 * Save and Load.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Save.Logic;
using GameCreator.Runtime.Characters;

namespace ElleLia.VF.Settlement.Logic
{
    public class WorkplaceAiManager : LogicManager<IObjectContainer>, IWorkplaceAiManager
    {
        public string SaveRegisterID => "baa73a6c-70e8-4b3b-9026-f40d33580768";
        public bool CanSaveObject => true;

        private readonly IDateTimeSceneManager _dateTimeSceneManager;
        
        private ISettlerAiManager _settlerManager;
        private IWorkplaceBuilingManager _workplaceBuildingManager;
        
        private Character _character;
        private ProductionOrder _workplaceOrder;
        private ulong _becomingEmployeeMinute;

        public IWorkplaceBuilingManager Workplace => _workplaceBuildingManager;
        public ISettlerAiManager Settler => _settlerManager;
        public Character Character => _character;
        public ProductionOrder Order => _workplaceOrder;
        public ulong BecomingEmployeeMinute => _becomingEmployeeMinute;

        public event Action<WorkplaceAiManager> OnWorkplaceChanged;

        public WorkplaceAiManager(IObjectContainer p_container) : base(p_container)
        {
            _dateTimeSceneManager = p_container.Scene.GetElement<IDateTimeSceneManager>();
        }

        public void InitializeElement()
        {
            _settlerManager = Container.GetElement<ISettlerAiManager>();
            _character = Container.GameObject.GetComponent<Character>();
        }
        
        public void DisposeElement()
        {
            OnWorkplaceChanged = null;
        }

        /// <summary>
        /// Stamps the current total game minutes on every call, including reassignment or null, and
        /// then notifies listeners.
        /// </summary>
        public void SetWorkplace(IWorkplaceBuilingManager p_workplaceManager)
        {
            _workplaceBuildingManager = p_workplaceManager;
            _becomingEmployeeMinute = _dateTimeSceneManager.Day.TotalGameMinutes;
            OnWorkplaceChanged?.Invoke(this);
        }

        /// <summary>
        /// Unlike SetWorkplace, this raises no event and does not touch the assignment minute.
        /// </summary>
        public void SetWorkplaceOrder(ProductionOrder p_workplaceOrder)
        {
            _workplaceOrder = p_workplaceOrder;
        }

        /// <summary>
        /// Only the assignment minute is stored, under key 0; the workplace and order are not
        /// restored by Load.
        /// </summary>
        public void Save(ISaveRegisterController p_register)
        {
            p_register.SetValue(0, _becomingEmployeeMinute);
        }

        public void Load(ILoadRegisterController p_register)
        {
            _becomingEmployeeMinute = p_register.GetValue<ulong>(0);
        }
    }
}
