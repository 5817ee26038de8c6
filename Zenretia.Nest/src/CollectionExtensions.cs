using System.Collections.ObjectModel;

namespace Zenretia.Nest
{
    internal static class CollectionExtensions
    {
        /// <summary>Hands the same items in again, so that the views that show them redraw them.</summary>
        public static void Refresh<T>(this ObservableCollection<T> collection)
        {
            var items = collection.ToList();
            collection.Clear();
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }

        /// <summary>The name if none of the names is it, else the name with the first number (name_1, name_2, …) that none is.</summary>
        public static string MakeUniqueIncrement(this IEnumerable<string> names, string name)
        {
            var taken = names.ToHashSet();
            if (!taken.Contains(name)) return name;
            var i = 1;
            while (taken.Contains($"{name}_{i}")) i++;
            return $"{name}_{i}";
        }
    }
}
