using System.Linq;

namespace System.Collections.Generic;

public static class ICollectionExtensions
{
    public static void AddRange<T>(this ICollection<T> list, IEnumerable<T> items)
    {
        foreach (var item in items)
        {
            list.Add(item);
        }
    }

    public static void RemoveMany<T>(this ICollection<T> source,
        IEnumerable<T> items)
    {
        var iterItems = items is T[] items2 ? items2 : items
            .ToArray();
        for (var i = 0; i < iterItems.Length; i++)
        {
            var item = iterItems[i];
            source.Remove(item);
        }
    }
}
