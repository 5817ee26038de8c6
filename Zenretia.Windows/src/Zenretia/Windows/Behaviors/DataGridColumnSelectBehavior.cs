using Microsoft.Xaml.Behaviors;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Zenretia.Interface;

namespace Zenretia.Windows.Behaviors
{
    /// <summary>
    /// Used to allow selection of columns in a <see cref="DataGrid"/>
    /// </summary>
    public class DataGridColumnSelectBehavior : Behavior<DataGrid>
    {
        /// <summary>
        /// An <see cref="IList{DataColumn}"/> representing the total collection of all columns
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty =
            DependencyProperty.Register("Columns", typeof(IList), typeof(DataGridColumnSelectBehavior), new PropertyMetadata(null));

        /// <summary>
        /// The column (possibly an <see cref="IGroupColumn"/>) that is currently selected.
        /// </summary>
        public static readonly DependencyProperty SelectedColumnProperty =
            DependencyProperty.Register("SelectedColumn", typeof(DataColumn), typeof(DataGridColumnSelectBehavior), new PropertyMetadata(null));

        /// <summary>
        /// The <see cref="IList"/> containing the columns matching the columns of <see cref="AssociatedObject"/>.  We don't restrict the type here
        /// </summary>
        public IList Columns
        {
            get { return (IList)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        /// <summary>
        /// The <see cref="DataColumn"/> that is currently selected (may also be a <see cref="IGroupColumn"/>)
        /// </summary>
        public DataColumn SelectedColumn
        {
            get { return (DataColumn)GetValue(SelectedColumnProperty); }
            set { SetValue(SelectedColumnProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            if (AssociatedObject != null)
            {
                AssociatedObject.PreviewMouseLeftButtonDown += OnAssociatedObjectPreviewMouseDown;
                AssociatedObject.PreviewMouseRightButtonDown += OnAssociatedObjectPreviewMouseRightButtonDown;
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            if (AssociatedObject != null)
            {
                AssociatedObject.PreviewMouseLeftButtonDown -= OnAssociatedObjectPreviewMouseDown;
                AssociatedObject.PreviewMouseRightButtonDown -= OnAssociatedObjectPreviewMouseRightButtonDown;
            }
        }

        private void OnAssociatedObjectPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        } 

        //base the selection logic off of the column, not the row
        private void OnAssociatedObjectPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            DependencyObject dependencyObject = e.OriginalSource as DependencyObject;
            while (dependencyObject != null)
            {
                if (dependencyObject is DataGridCell || dependencyObject is DataGridColumnHeader)
                    break;

                if (dependencyObject is ScrollBar)
                    return;

                //don't go up past this grid, if they click in a cell on a nested grid (e.g., the chip boards)
                if (dependencyObject == AssociatedObject)
                {
                    dependencyObject = null;
                    break;
                }

                dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
            }

            AssociatedObject.UnselectAllCells();

            //we're only handling left-mouse clicks
            e.Handled = true;

            if (dependencyObject == null)
            {
                SelectedColumn = null;
                return;
            }

            DataGridColumn dataGridColumn = null;

            var gridCell = dependencyObject as DataGridCell;
            if (gridCell != null)
            {
                dataGridColumn = gridCell.Column;
            }
            else
            {
                var columnHeader = dependencyObject as DataGridColumnHeader;
                if (columnHeader != null)
                {
                    dataGridColumn = columnHeader.Column;
                }
            }

            int columnIndex = AssociatedObject.Columns.IndexOf(dataGridColumn);
            if (columnIndex == -1)
            {
                SelectedColumn = null;
                return;
            } else if (Columns.Count - 1 < columnIndex)
            {
                SelectedColumn = null;
                return;
            }

            //verify they are both grid columns and we're going to be able to select them
            if (!(Columns[columnIndex] is IGroupColumn groupColumn) || groupColumn.CanSelect == false)
            {
                SelectedColumn = null;
                return;
            }

            foreach (var item in AssociatedObject.Items)
            {
                AssociatedObject.SelectedCells.Add(new DataGridCellInfo(item, dataGridColumn));
                foreach (var subColumn in groupColumn.GetGroup())
                {
                    AssociatedObject.SelectedCells.Add(new DataGridCellInfo(item, AssociatedObject.Columns[Columns.IndexOf(subColumn)]));
                }
            }

            SelectedColumn = groupColumn as DataColumn;
        }
    }
}
