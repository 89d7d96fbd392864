/*
 * Yields an endless stream of randomly chosen dictionary values, repeats allowed, optionally
 * filtered. Callers must bound it, e.g. with Take.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class GenericDictionaryExtentions
{
    public static IEnumerable<TValue> RandomValues<TKey, TValue>(this IDictionary<TKey, TValue> dict)
    {
        return RandomValues(dict, null);
    }

    public static IEnumerable<TValue> RandomValues<TKey, TValue>(this IDictionary<TKey, TValue> dict,
                                                                 Func<TValue, bool> func)
    {
        System.Random rand = new System.Random();
        // Values are copied when enumeration starts, not at the call. An empty selection throws on
        // the first item.
        List<TValue> values = func != null ? dict.Values.Where(func).ToList() : dict.Values.ToList();

        int size = values.Count;
        while (true)
        {
            yield return values[rand.Next(size)];
        }
    }
}
