/*
 * Keeps a capacity-limited list of settlers assigned to a building, and raises an event on each
 * successful assignment or removal. The limit is the config's maximum plus a modifier that
 * IncreaseCapacity raises. Dispose removes every settler, firing the unassigned event for each,
 * before it drops all handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
public class SettlersController<TSettler> where TSettler : class
{
    public event Action<TSettler> OnSettlerAssigned;
    public event Action<TSettler> OnSettlerUnassigned;

    public IReadOnlyList<TSettler> Settlers => _settlers;
    public int MaxSettlerCount => _config.SettlersMaxAmount + _capacityModifier;
    public int SettlerCount => _settlers.Count;

    private readonly List<TSettler> _settlers = new List<TSettler>();
    private readonly BuildingConfigSO _config;
    private int _capacityModifier;

    public SettlersController(BuildingConfigSO p_config)
    {
        _config = p_config;
    }

    public void Dispose()
    {
        RemoveSettlers();
        OnSettlerAssigned = null;
        OnSettlerUnassigned = null;
    }

    public virtual bool AddSettler(TSettler p_settlerManager)
    {
        // Duplicates and a full building are rejected without raising OnSettlerAssigned; for
        // example, with a maximum of 3 and 3 settlers assigned, the call returns false.
        if (IsSettlerLimitReached() || _settlers.Contains(p_settlerManager))
        {
            return false;
        }

        _settlers.Add(p_settlerManager);
        OnSettlerAssigned?.Invoke(p_settlerManager);
        return true;
    }

    public virtual bool RemoveSettler(TSettler p_settlerManager)
    {
        bool success = _settlers.Remove(p_settlerManager);
        if (!success)
        {
            return false;
        }

        OnSettlerUnassigned?.Invoke(p_settlerManager);
        return true;
    }


    public void RemoveSettlers()
    {
        // The loop iterates over a copy because RemoveSettler mutates _settlers; enumerating the
        // list directly would throw on the first removal.
        foreach (TSettler manager in _settlers.ToList())
        {
            RemoveSettler(manager);
        }
    }
    
    public bool IsSettlerLimitReached() => _settlers.Count >= MaxSettlerCount;
    public bool IsAnySettlerAssigned() => _settlers.Count > 0;

    /// <summary>
    /// A negative size shrinks the limit, but settlers already assigned are kept.
    /// </summary>
    public void IncreaseCapacity(int p_size) => _capacityModifier += p_size;
}
}
