/*
 * Project-level relay for save events: it raises OnPostGameplayLoad after a scene load and totals
 * the settler counts reported by every OnGetGameSettlersAmount handler.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Save.Logic
{
    public class SaveProjectManager : LogicManager<IProjectContainer>, ISaveProjectManager
    {
        public event Action OnPostGameplayLoad;
        public event Func<int> OnGetGameSettlersAmount;

        public SaveProjectManager(IProjectContainer p_container) : base(p_container)
        {
        }

        public int GetGameSettlersAmount()
        {
            int amount = 0;
            if (OnGetGameSettlersAmount != null)
            {
                // Each handler is called separately because invoking a multicast Func directly
                // returns only the last result. Handlers returning 3 and 4 give 7, and no handlers
                // give 0.
                foreach (Func<int> getAmount in OnGetGameSettlersAmount.GetInvocationList())
                {
                    amount += getAmount();
                }
            }

            return amount;
        }

        public void PostGameplayLoad()
        {
            OnPostGameplayLoad?.Invoke();
        }
    }
}
