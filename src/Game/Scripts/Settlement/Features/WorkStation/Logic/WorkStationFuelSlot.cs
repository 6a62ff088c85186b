/*
 * Holds one fuel resource and its unit count, hands out units one at a time, and raises OnEmptied
 * when the count reaches zero. Only code in the same assembly can create or fill it.
 */
using System;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    public class WorkStationFuelSlot
    {
        private WorkStationFuelResourceSO _resource;
        private int _amount;

        public event Action OnEmptied;
        
        public WorkStationFuelResourceSO Resource => _resource;
        public int Amount => _amount;
        /// <summary>
        /// Empty when there is no resource or no units.
        /// </summary>
        public bool IsEmpty => _resource == null || _amount <= 0;

        internal WorkStationFuelSlot()
        {
        }

        internal void SetResource(WorkStationFuelResourceSO p_resource, int p_amount)
        {
            _resource = p_resource;
            _amount = p_amount;
            
            // Only an amount of exactly zero raises OnEmptied, so Clear raises it but negative
            // amounts do not.
            if (p_amount == 0)
                OnEmptied?.Invoke();
        }
        
        public bool Consume()
        {
            if (_resource == null)
                return false;
            
            if (_amount <= 0)
                return false;

            _amount--;
            // Raised as the last unit is taken, while that unit is still burning.
            if(_amount <= 0)
                OnEmptied?.Invoke();

            return true;
        }

        public void Clear()
        {
            SetResource(null, 0);
        }
    }
}
