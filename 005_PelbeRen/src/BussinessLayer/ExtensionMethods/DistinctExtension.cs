/*
 * Keeps one item per key, the first met in source order, by grouping on the key selector and
 * taking each group's first element.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelbeRen.BussinessLayer.ExtensionMethods
{
    public static class DistinctExtension
    {
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> items, Func<T, TKey> property)
        {
            return items
                .GroupBy(property)
                .Select(x => x.First());

        }
    }
}
