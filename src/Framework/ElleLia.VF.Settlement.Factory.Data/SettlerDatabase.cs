/*
 * Holds settler stats in a mutable dictionary keyed by integer, which starts empty.
 */
using System.Collections.Generic;

namespace ElleLia.VF.Settlement.Factory.Data
{
    public class SettlerDatabase
    {
        public Dictionary<int, SettlerStat> SettlerStatsByST { get; } = new Dictionary<int, SettlerStat>();
    }
}
