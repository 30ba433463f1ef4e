// Stand-in for the sequence helpers of the outside library Sytazo.Linq, which this repository
// does not have: only the members the editor calls.
using System;
using System.Collections.Generic;

namespace Sytazo.Linq
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// The only element of the sequence, or default when it has none or several.
        /// </summary>
        public static T OneOrDefault<T>(this IEnumerable<T> source)
        {
            using var enumerator = source.GetEnumerator();
            if (!enumerator.MoveNext())
            {
                return default;
            }

            var first = enumerator.Current;
            return enumerator.MoveNext() ? default : first;
        }
    }
}
