/*
 * Project-wide hooks: a notification after gameplay load, and settler-count providers whose
 * results are summed.
 */
using System;

namespace ElleLia.VF.Save.Logic
{
    public interface ISaveProjectManager
    {
        event Action OnPostGameplayLoad;
        event Func<int> OnGetGameSettlersAmount;
    }
}
