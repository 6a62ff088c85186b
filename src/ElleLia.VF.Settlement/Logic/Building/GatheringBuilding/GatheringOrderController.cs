/*
 * Holds one building's runtime state for a single gathering order: whether it is enabled or
 * locked, with a change event for each, and the points gathered so far. Only the order's Guid and
 * the enabled flag are saved, in register slots 0 and 1.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Settlement.Data;
using System;

namespace ElleLia.VF.Settlement.Logic
{
    public class GatheringOrderController
    {
        internal const string SAVE_REGISTER_ID = "748c9b98-72dd-4071-a0a2-4710487f64b9";
        private readonly GatheringOrder _order;
        private bool _enabled;
        private bool _locked = true;

        public bool Enabled
        {
            get { return _enabled; } 
            set
            {
                // Both setters raise their event on every assignment, even when the value does not
                // change.
                _enabled = value;
                OnEnabledValueChanged?.Invoke(this);
            }
        }

        public bool Locked
        {
            get { return _locked; }
            set
            {
                _locked = value;
                OnLockedValueChanged?.Invoke(this);
            }
        }

        public GatheringOrder Order => _order;
        public float GatheredPoints { get; set; }
        public event Action<GatheringOrderController> OnEnabledValueChanged;
        public event Action<GatheringOrderController> OnLockedValueChanged;

        public GatheringOrderController(GatheringOrder p_order)
        {
            _order = p_order;
        }

        internal void Save(ISaveRegisterController p_register)
        {
            p_register.SetValue(0, _order.Guid, true);
            p_register.SetValue(1, _enabled, true);
        }

        internal void Load(ILoadRegisterController p_register)
        {
            var orderGuid = p_register.GetValue<string>(0, true);
            var enabled = p_register.GetValue<bool>(1, true);
            // A saved state is applied only when it belongs to this same order. The field is
            // written directly, so OnEnabledValueChanged is not raised on load.
            if (_order.Guid == orderGuid)
            {
                _enabled = enabled;
            }
        }
    }
}
