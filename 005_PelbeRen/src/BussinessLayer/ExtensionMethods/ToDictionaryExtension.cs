/*
 * Turns key-value pairs into a Dictionary; as with ToDictionary, a duplicate or null key throws,
 * so each key may appear once.
 */
using System.Collections.Generic;
using System.Linq;

namespace PelbeRen.BussinessLayer.ExtensionMethods
{
    public static class ToDictionaryExtension
    {
        public static IDictionary<TKey, TValue> ToDictionaryExtended<TKey, TValue> (this IEnumerable<KeyValuePair<TKey, TValue>> list)
        {
            var dictionary = list.ToDictionary(x => x.Key, x => x.Value);

            return dictionary;
        }
    }
}
