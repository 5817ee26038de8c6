using Microsoft.Xaml.Behaviors;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Zenretia.Windows.Behaviors
{
    /// <summary>
    /// Set the minimum width of a <see cref="DataGridTextColumn"/> so that the content is still shown when scrolled
    /// </summary>
    public class DataGridColumnContentMinWidthBehavior : Behavior<DataGrid>
    {
        private const int UseLastColumnIndex = -1;
        private const double ColumnPadding = 4.0;
        public static readonly DependencyProperty ColumnIndexProperty =
            DependencyProperty.Register("ColumnIndex", typeof(int), typeof(DataGridColumnContentMinWidthBehavior), new PropertyMetadata(UseLastColumnIndex));

        private double originalWidth;

        /// <summary>
        /// The index of the <see cref="DataGridColumn"/> in <see cref="DataGrid.Columns"/> that we are to set the content's minimum width based upon.<br/>
        /// Defaults to the index of the last column.
        /// </summary>
        public int ColumnIndex
        {
            get { return (int)GetValue(ColumnIndexProperty); }
            set { SetValue(ColumnIndexProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += OnLoaded;
            ((INotifyCollectionChanged)AssociatedObject.Items).CollectionChanged += OnItemsCollectionChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.Loaded -= OnLoaded;
            ((INotifyCollectionChanged)AssociatedObject.Items).CollectionChanged -= OnItemsCollectionChanged;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            originalWidth = ContentColumn is DataGridTextColumn textColumn ? textColumn.MinWidth : 0.0;
            UpdateContentMinWidth();
        }

        private void OnItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateContentMinWidth();
        }

        private DataGridTextColumn ContentColumn
        {
            get
            {
                if (AssociatedObject.Columns.Count == 0)
                    return null;

                int columnIndex = ColumnIndex == UseLastColumnIndex ? AssociatedObject.Columns.Count - 1 : ColumnIndex;
                if (columnIndex < 0 || columnIndex >= AssociatedObject.Columns.Count)
                    return null;

                return AssociatedObject.Columns[columnIndex] as DataGridTextColumn;
            }
        }

        private void UpdateContentMinWidth()
        {
            var contentColumn = ContentColumn;
            if (contentColumn == null || contentColumn.Binding == null)
                return;

            //don't measure anything until the grid has been loaded
            if (!AssociatedObject.IsLoaded)
            {
                return;
            }

            var constraintSize = new Size(double.PositiveInfinity, double.PositiveInfinity);

            var totalWidth = 0.0;

            foreach (var item in AssociatedObject.Items)
            {
                var textBlock = new TextBlock();
                textBlock.SetBinding(TextBlock.TextProperty, contentColumn.Binding);

                textBlock.Style = contentColumn.ElementStyle;
                textBlock.FontFamily = AssociatedObject.FontFamily;
                textBlock.FontSize = AssociatedObject.FontSize;
                textBlock.FontStyle = AssociatedObject.FontStyle;
                textBlock.FontWeight = AssociatedObject.FontWeight;
                textBlock.FontStretch = AssociatedObject.FontStretch;
                textBlock.DataContext = item;

                textBlock.Measure(constraintSize);

                totalWidth = Math.Max(totalWidth, textBlock.DesiredSize.Width);
            }

            contentColumn.MinWidth = Math.Max(originalWidth, Math.Ceiling(totalWidth + ColumnPadding));
        }
    }
}
