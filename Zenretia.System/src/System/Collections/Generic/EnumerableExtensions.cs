namespace System.Collections.Generic;

public static class EnumerableExtensions
{
    public static int FindIndex<T>(this IEnumerable<T> list,
        Func<T, bool> predicate)
    {
        var index = 0;
        foreach (T val in list)
        {
            if (predicate(val)) return index;

            index++;
        }

        return -1;
    }
}
