// Stand-in for the DataGrid library's ThemedDataGrid: the WPF DataGrid, with the row that holds an item's cells.
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.DataGrid;

public class ThemedDataGrid : System.Windows.Controls.DataGrid
{
    public DataGridRow? GetRowContainingCell(object item) => ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
}
