using System.Collections.Generic;
using System.Linq;

namespace CoreTunerX
{
    static class EnumerableExtensions
    {
        // .NET Framework's LINQ has no TakeLast: the last count items in their original order.
        public static IEnumerable<T> TakeLast<T>(this IEnumerable<T> source, int count)
        {
            List<T> items = source.ToList();
            return items.Skip(items.Count - count);
        }
    }
}
