/*
 * Picks a random element from a sequence, or default(T) when the sequence is empty.
 */
using System.Collections.Generic;
using System.Linq;
using Random = UnityEngine.Random;

namespace ElleLia.Core.Extensions
{
    public static class EnumerableExtensions
    {
        public static T GetRandom<T>(this IEnumerable<T> p_source)
        {
            // Lists are indexed directly; any other sequence is copied to a list once.
            IList<T> list = p_source as IList<T> ?? p_source.ToList();
            // The int overload of Range excludes its upper bound, so for Count 3 the index is 0, 1
            // or 2.
            return list.Count > 0 ? list[Random.Range(0, list.Count)] : default;
        }
    }
}
