using System.Linq;

namespace System.Collections.Generic;

public static class IDictionaryExtensions
{
    public static int RemoveAll<TKey, TValue>(this IDictionary<TKey, TValue> dictionary,
        IEnumerable<TKey> keys)
    {
        var n = 0;
        foreach (var key in keys)
            if (dictionary.Remove(key))
                n++;
        return n;
    }
    
    public static void RemoveAll<K, V>(this IDictionary<K, V> dictionary,
        Predicate<K> match)
    {
        foreach(K? key in dictionary.Keys.Where(e => match(e)).ToList())
        {
            dictionary.Remove(key);
        }
    }
}
