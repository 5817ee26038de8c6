using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;

using ActiproSoftware.Windows.Controls.DataGrid;

using Microsoft.Xaml.Behaviors;

using Zenretia.Interface;

namespace Zenretia.Windows.Behaviors;

/// <summary>
/// DataGridに編集に関する機能を追加するBehavior
/// </summary>
public class DataGridEditBehavior : Behavior<DataGrid>
{

	#region プロパティ定義

	/// <summary>
	/// CheckInvalied 対象のDataGridで編集が有効かどうかをチェックするための関数 プロパティ
	/// </summary>
	public static readonly DependencyProperty CheckInvaliedProperty =
		DependencyProperty.Register("CheckInvalied",
				typeof(IsValiedFunc),
				typeof(DataGridEditBehavior),
				new PropertyMetadata(default(IsValiedFunc)));

	/// <summary>
	/// CheckInvalied 対象のDataGridで編集が有効かどうかをチェックするための関数
	/// </summary>
	public IsValiedFunc CheckInvalied
	{
		get { return (IsValiedFunc)GetValue(CheckInvaliedProperty); }
		set { SetValue(CheckInvaliedProperty, value); }
	}

	// バインディングパスで指定するオブジェクトの型 プロパティ
	public static readonly DependencyProperty FindTypeProperty =
		DependencyProperty.Register(nameof(FindType),
				typeof(Type),
				typeof(DataGridEditBehavior),
				new PropertyMetadata(default(Type)));

	/// <summary>
	/// バインディングパスで指定するオブジェクトの型
	/// </summary>
	public Type FindType
	{
		get { return (Type)GetValue(FindTypeProperty); }
		set { SetValue(FindTypeProperty, value); }
	}

	#endregion

	/// <summary>
	/// 編集が有効かどうかをチェックし、必要なら入力文字を補正する関数
	/// </summary>
	public delegate bool IsValiedFunc(object obj, string bindingPath, ref string newText);

	/// <summary>
	/// Attached
	/// </summary>
	protected override void OnAttached()
	{
		base.OnAttached();
		AssociatedObject.BeginningEdit += AssociatedObject_BeginningEdit;
		AssociatedObject.CellEditEnding += CellEditEnding;
		AssociatedObject.LayoutUpdated += UpdateTextBox;
	}

	/// <summary>
	/// Detaching
	/// </summary>
	protected override void OnDetaching()
	{
		base.OnDetaching();
		AssociatedObject.LayoutUpdated -= UpdateTextBox;
		AssociatedObject.CellEditEnding -= CellEditEnding;
		AssociatedObject.BeginningEdit -= AssociatedObject_BeginningEdit;
	}

	private void AssociatedObject_BeginningEdit(object? sender, DataGridBeginningEditEventArgs e)
	{
		// 編集対象がIEditableで編集が有効でなければ編集をキャンセル
		if (e.Row.DataContext is IEditable edit && !edit.CanEdit)
		{
			e.Cancel = true;
		}
	}

	private void CellEditEnding(object? sender, DataGridCellEditEndingEventArgs e)
	{
		// TextColumnのTextBoxで確定された場合は入力値をチェック
		if (e.Column is DataGridTextColumn textColumn
			&& e.EditingElement is TextBox element && e.EditAction == DataGridEditAction.Commit)
		{
			string text = element.Text;

			if (CheckInvalied?.Invoke(element.DataContext, ((Binding)textColumn.Binding).Path.Path, ref text) == false)
			{
				// 編集をキャンセル
				e.Cancel = true;
				// フォーカスがあるDataGridに対して、編集キャンセルを実行
				AssociatedObject.CancelEdit();
				return;
			}

			// 補正前と補正後の文字が一致しなければ
			if (text != element.Text)
			{
				// 補正後の文字を上書き
				element.Text = text;
			}
			return;
		}

		if (e.EditAction == DataGridEditAction.Commit)
		{
			// 入力された値に検証エラーがあれば編集をキャンセル
			var errors = e.EditingElement.BindingGroup.ValidationErrors;
			if (errors != null && errors.Count > 0)
			{
				e.Cancel = true;
				AssociatedObject.CancelEdit();
			}
			return;
		}
	}

	private void UpdateTextBox(object? sender, EventArgs? e)
	{
		if (FindType == null) { return; }
		// AssociatedObjectをDataGridにキャストできないならキャンセル
		if (AssociatedObject is not ThemedDataGrid thisDataGrid) { return; }

		DataGridCellInfo cellInfo = thisDataGrid.CurrentCell;

		// 選択が無い、あるいは、列が無い場合はキャンセル
		if (cellInfo.Item == null) { return; }
		if (cellInfo.Column == null) { return; }

		DataGridColumn column = cellInfo.Column;

		// テンプレート列でない、あるいは、編集用テンプレートがある場合はキャンセル
		if (column is not DataGridTemplateColumn templateColumn) { return; }
		if (templateColumn.CellEditingTemplate != null) { return; }


		var row = thisDataGrid.GetRowContainingCell(cellInfo.Item);

		// 列が-1ならキャンセル
		int columnIndex = thisDataGrid.Columns.IndexOf(column);
		if (columnIndex < 0) { return; }

		// セルのコンテナを取得
		var cellsPresenter = row.FindChild<DataGridCellsPresenter>();

		// コンテナがnullなら更新
		if (cellsPresenter == null)
		{
			// 描写更新
			row.UpdateLayout();

			// セルのコンテナを再取得
			cellsPresenter = row.FindChild<DataGridCellsPresenter>();

			// セルのコンテナが取得できなければメソッド終了
			if (cellsPresenter == null) { return; }
		}

		var columnIndexCell = cellsPresenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);

		// セルが取得できなければ、列を強制的に描画
		var targetcell = columnIndexCell as DataGridCell;
		if (targetcell == null)
		{
			// 列を描写(列非表示だと表示されるとは限らないので、それを踏まえて、セル情報の列を指定する。)
			thisDataGrid.ScrollIntoView(row.Item, column);

			// セルを再取得
			targetcell = cellsPresenter.ItemContainerGenerator.ContainerFromIndex(columnIndex) as DataGridCell;

			// セル情報取得に失敗すれば、ここでメソッド処理終了
			if (targetcell == null) { return; }
		}
		var textbox = typeof(DependencyObjectExtensions)
			.GetMethods(BindingFlags.Public | BindingFlags.Static)
			.First(item => item.Name == "FindChild"
				&& item.IsGenericMethod
				&& item.GetParameters().Length == 1)
			.MakeGenericMethod(FindType)
			.Invoke(null, new object[] { targetcell }) as TextBox;


		if (textbox == null) { return; }
		textbox.SelectAll();
	}
}
