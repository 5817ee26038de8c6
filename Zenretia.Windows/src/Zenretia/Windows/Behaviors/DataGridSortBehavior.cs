using System.ComponentModel;
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Zenretia.Windows.Behaviors
{
    public class DataGridSortBehavior : Behavior<DataGrid>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += OnLoaded;
            AssociatedObject.Sorting += OnSorting;
        }
        
        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.Loaded -= OnLoaded;
            AssociatedObject.Sorting -= OnSorting;
        }
        
        private void OnLoaded(object? sender, RoutedEventArgs e)
        {
            // ItemsSource 확인
            if (AssociatedObject.ItemsSource == null) return;
            
            ICollectionView? view = CollectionViewSource.GetDefaultView(AssociatedObject.ItemsSource);
            if (view != null && view.CanSort)
            {
                using (view.DeferRefresh())
                {
                    view.SortDescriptions.Clear();
                }
                view.Refresh();
            }
            
            foreach (DataGridColumn column in AssociatedObject.Columns)
            {
                column.SortDirection = null;
            }
        }
        
        private void OnSorting(object? sender, DataGridSortingEventArgs e)
        {
            if (!e.Column.CanUserSort)
            {
                return;
            }

            // 내림차순 다음 클릭 시 정렬 해제
            ListSortDirection? direction = e.Column.SortDirection;
            if (direction != ListSortDirection.Descending)
            {
                return;
            }

            e.Handled = true;
            if (CollectionViewSource.GetDefaultView(AssociatedObject.ItemsSource) is ICollectionView view && view.CanSort)
            {
                using (view.DeferRefresh())
                {
                    view.SortDescriptions.Clear();
                }
                view.Refresh();
            }

            // 요소 순서 유지
            e.Column.SortDirection = null;
        }
    }
}
