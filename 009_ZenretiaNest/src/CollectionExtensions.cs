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
    }
}
