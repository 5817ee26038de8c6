using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Zenretia.Windows.Behaviors;

public partial class DataGridSelectBehavior
{
	/// <summary>
	/// Gridの選択セルが変更したら、SelectedCellも同様に変更する
	/// </summary>
	private void GridSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
	{
		SelectedCell = AssociatedObject.SelectedCells.LastOrDefault();
	}

	/// <summary>
	/// 行のない所をクリックしたら、非選択状態にする
	/// </summary>
	private void AssociatedObjectMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
	{
		if (CanUnSelectAll == false) { return; }

		for (var node = e.OriginalSource as DependencyObject; node != null && node != AssociatedObject; node = VisualTreeHelper.GetParent(node))
		{
			if (node is DataGridRow || node is DataGridColumnHeader || node is ScrollBar) { return; }
		}

		AssociatedObject.UnselectAll();
		AssociatedObject.UnselectAllCells();
		if (CanClearKeyboardFocusOnUnSelectAll)
		{
			Keyboard.ClearFocus();
		}
	}
}
