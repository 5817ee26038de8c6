using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace System.Linq;

public static class LinqExtensions
{
    public static void ForEach<T>(
        this IEnumerable<T> source,
        Action<T> action)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(action);

        foreach (T? item in source)
        {
            action(item);
        }
    }

    public static IList<T> ReOrder<T>(
        this IList<T> source,
        Predicate<T> match)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(match);

        // Find the index of the first match
        var list = source.ToList();

        int index = list.FindIndex(match);
        if (index < 1)
        {
            return source;
        }

        // Reorder the source into a new collection
        // starting from the match's index
        var behindList = list[index..];
        var afterList = list[0..index];
        int total = behindList.Count + afterList.Count;
        List<T> coll = new(total);
        CollectionsMarshal.SetCount(coll, total);
        Span<T> collSpan = CollectionsMarshal.AsSpan(coll);
        var start = 0;

        Span<T> storeSpan = CollectionsMarshal.AsSpan(behindList);
        storeSpan.CopyTo(collSpan.Slice(start, storeSpan.Length));
        start += storeSpan.Length;

        storeSpan = CollectionsMarshal.AsSpan(afterList);
        storeSpan.CopyTo(collSpan.Slice(start, storeSpan.Length));

        return coll;
    }

    public static IEnumerable<T> Behind<T>(
        this IList<T> source)
    {
        ArgumentNullException.ThrowIfNull(source);

        for (int i = source.Count - 1; i >= 0; i--)
        {
            yield return source[i];
        }
    }

    public static void ForEach<T>(
        this IEnumerable<T> source,
        Action<T, int> action)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(action);

        var i = 0;
        foreach (var item in source)
        {
            action(item, i++);
        }
    }

    public static IEnumerable<KeyValuePair<int, TSource>> Index<TSource>(
        this IEnumerable<TSource> source)
    {
        return source.Index(0);
    }
    public static IEnumerable<KeyValuePair<int, TSource>> Index<TSource>(
        this IEnumerable<TSource> source, int startIndex)
    {
        ArgumentNullException.ThrowIfNull(source);
        
        return source.Select(delegate(TSource e, int s) {
            return new KeyValuePair<int, TSource>(startIndex + s, e);
        });
    }

    public static bool IsEmpty<TSource>(
        this IEnumerable<TSource> source)
    {
        return source.Any() is false;
    }

    public static bool TryFirst<TSource>(
        this IEnumerable<TSource> source,
        Func<TSource, bool> predicate,
        [System.Diagnostics.CodeAnalysis.MaybeNullWhen(false)] out TSource value)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(predicate);

        foreach (TSource item in source)
        {
            if (predicate((TSource)item))
            {
                value = item;
                return true;
            }
        }

        value = default;
        return false;
    }
}
