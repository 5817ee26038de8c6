using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using Microsoft.Xaml.Behaviors;

namespace Zenretia.Windows.Behaviors;

	/// <summary>
	/// DataGridに選択に関する機能を追加するBehavior
	/// </summary>
	public partial class DataGridSelectBehavior : Behavior<DataGrid>
	{
		#region Private

		/// <summary>
		/// 選択フラグ
		/// </summary>
		bool isSelectChanging = false;

		#endregion

		#region プロパティ定義

		/// <summary>
		/// 対象のDataGridで選択しているセルに関する情報 プロパティ
		/// </summary>
		public static readonly DependencyProperty SelectedCellProperty =
			DependencyProperty.Register("SelectedCell",
				typeof(DataGridCellInfo),
				typeof(DataGridSelectBehavior),
				new PropertyMetadata(default(DataGridCellInfo)));

		/// <summary>
		/// 対象のDataGridが選択しているセルに関する情報
		/// </summary>
		public DataGridCellInfo? SelectedCell
		{
			get { return (DataGridCellInfo?)GetValue(SelectedCellProperty); }
			set { SetValue(SelectedCellProperty, value); }
		}

		/// <summary>
		/// 対象のDataGridの選択解除機能 プロパティ SelectedItemsへのバインド前提
		/// </summary>
		public static readonly DependencyProperty SelectedItemsProperty =
			DependencyProperty.Register("SelectedItems",
				typeof(IList),
				typeof(DataGridSelectBehavior),
				new PropertyMetadata(default(IList)));

		/// <summary>
		/// 対象のDataGridの選択解除機能
		/// </summary>
		public IList? SelectedItems
		{
			get { return (IList?)GetValue(SelectedItemsProperty); }
			set { SetValue(SelectedItemsProperty, value); }
		}

		/// <summary>
		/// 対象のDataGridで、非選択状態のときにも非選択状態に変更する機能 プロパティ
		/// </summary>
		public static readonly DependencyProperty CanUnSelectAllProperty =
			DependencyProperty.Register("CanUnSelectAll",
				typeof(bool),
				typeof(DataGridSelectBehavior),
				new PropertyMetadata(true));

		/// <summary>
		/// 対象のDataGridで、非選択状態のときにも非選択状態に変更する機能
		/// </summary>
		public bool CanUnSelectAll
		{
			get { return (bool)GetValue(CanUnSelectAllProperty); }
			set { SetValue(CanUnSelectAllProperty, value); }
		}

		/// <summary>
		/// 対象のDataGridで、非選択状態にする場合に、キーボードフォーカスの外し方 プロパティ
		/// </summary>
		public static readonly DependencyProperty CanClearKeyboardFocusOnUnSelectAllProperty =
			DependencyProperty.Register("CanClearKeyboardFocusOnUnSelectAll",
				typeof(bool),
				typeof(DataGridSelectBehavior),
				new PropertyMetadata(false));

		/// <summary>
		/// 対象のDataGridで、非選択状態にする場合に、キーボードフォーカスの外し方
		/// </summary>
		public bool CanClearKeyboardFocusOnUnSelectAll
		{
			get { return (bool)GetValue(CanClearKeyboardFocusOnUnSelectAllProperty); }
			set { SetValue(CanClearKeyboardFocusOnUnSelectAllProperty, value); }
		}
		#endregion

		/// <summary>
		/// Attached
		/// </summary>
		protected override void OnAttached()
		{
			base.OnAttached();

			if (AssociatedObject == null)
			{
				return;
			}

			AssociatedObject.SelectionChanged += GridSelectionChanged;

			AssociatedObject.SelectedCellsChanged += GridSelectedCellsChanged;

			AssociatedObject.PreviewMouseLeftButtonDown += AssociatedObjectMouseLeftButtonDown;

			AssociatedObject.KeyDown += ChangeSelection;

			AssociatedObject.Loaded += i_Loaded;

			AssociatedObject.Unloaded += i_Unloaded;

			return;
		}

		/// <summary>
		/// Detaching
		/// </summary>
		protected override void OnDetaching()
		{
			base.OnDetaching();

			if (AssociatedObject == null)
			{
				return;
			}

			AssociatedObject.SelectionChanged -= GridSelectionChanged;

			AssociatedObject.PreviewMouseLeftButtonDown -= AssociatedObjectMouseLeftButtonDown;

			AssociatedObject.KeyDown -= ChangeSelection;

			AssociatedObject.SelectedCellsChanged -= GridSelectedCellsChanged;

			AssociatedObject.Loaded -= i_Loaded;
		}

		private void i_Loaded(object? sender, RoutedEventArgs e)
		{
			if (SelectedItems is not INotifyCollectionChanged notify)
			{
				return;
			}
			notify.CollectionChanged += NotifyCollectionChanged;
		}

		private void i_Unloaded(object? sender, RoutedEventArgs e)
		{
			if (SelectedItems is not INotifyCollectionChanged notify)
			{
				return;
			}
			notify.CollectionChanged -= NotifyCollectionChanged;
		}

		private void ChangeSelection(object sender, KeyEventArgs e)
		{
			if (CanUnSelectAll == false) { return; }
			if (SelectedItems == null) { return; }

			switch (e.Key)
			{
				case Key.Escape:
					AssociatedObject.UnselectAll();
					AssociatedObject.UnselectAllCells();
					if (CanClearKeyboardFocusOnUnSelectAll)
					{
						Keyboard.ClearFocus();
					}
					e.Handled = true; break;
				default: break;
			}
		}

		/// <summary>
		/// Gridの選択行が変更したら、SelectedItemsも同様に変更する
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void GridSelectionChanged(object? sender, SelectionChangedEventArgs e)
		{
			if (SelectedItems == null) { return; }

			Type? itemType = SelectedItems.GetType().GetGenericArguments().FirstOrDefault();
			if (itemType == null) { return; }

			// SelectedItemsの変更通知でGridの選択処理が再度走らないようにする
			isSelectChanging = true;

			foreach (var item in e.AddedItems)
			{
				if (item.GetType() != itemType) { continue; }
				if (SelectedItems.Contains(item) == false)
				{
					_ = SelectedItems.Add(item);
				}
			}

			foreach (var item in e.RemovedItems)
			{
				if (item.GetType() != itemType) { continue; }
				if (SelectedItems.Contains(item) == true)
				{
					SelectedItems.Remove(item);
				}
			}
			isSelectChanging = false;
		}

		/// <summary>
		/// SelectedItemsに変化があったら、Gridの選択要素も同様に変更する
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void NotifyCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
		{
			if (isSelectChanging == true) { return; }

			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Reset:
					AssociatedObject.SelectedItems.Clear(); return;
				default: break;
			}

			if (e.OldItems != null && e.OldItems.Count > 0)
			{
				foreach (var item in e.OldItems)
				{
					AssociatedObject.SelectedItems.Remove(item);
				}
			}

			if (e.NewItems != null && e.NewItems.Count > 0)
			{
				foreach (var item in e.NewItems)
				{
					_ = AssociatedObject.SelectedItems.Add(item);
				}

				var dispacher = Application.Current.Dispatcher;
				_ = dispacher.BeginInvoke(
					DispatcherPriority.Loaded,
					new Action(() =>
					{
						AssociatedObject.ScrollIntoView(e.NewItems![e.NewItems.Count - 1]);
					}));
			}
		}
	}
