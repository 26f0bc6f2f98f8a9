/*
 * Lazily yields the first element for each distinct key, in source order, and skips later elements
 * whose key was already seen; keys compare with TKey's default equality comparer.
 */
using System;
using System.Collections.Generic;

namespace Galdetec.App.Helpers
{
    public static class ListsHelper
    {
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            var seenKeys = new HashSet<TKey>();
            foreach (TSource element in source)
            {
                if (seenKeys.Add(keySelector(element)))
                {
                    yield return element;
                }
            }
        }
    }
}
