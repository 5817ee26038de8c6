/*
 * Holds the size bundles and size groups being edited, copies a change made on one bundle onto the
 * other selected bundles, and opens a dialog to add groups or removes the selected ones. Update
 * swaps in the caller's collections and sample size, which AddSizeGroup later passes to the
 * dialog, so Update should run before AddSizeGroup. CanEditFunc lets a view ask whether the fields
 * may be edited; the answer is no, with a message, while any size group exists.
 */
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using Zenretia.Interface;
using Zenretia.Nest.Configurations;
using Microsoft.Extensions.DependencyInjection;
using Zenretia.Nest.Models;
using Zenretia.Nest.Views;

namespace Zenretia.Nest.ViewModels;

/// <summary>
/// 型体编辑控件视图模型
/// </summary>
public partial class SizeEditControlViewModel : ReactiveObject, IContext
{
    /// <summary>
    /// 型体组合
    /// </summary>
    [Reactive] public partial CCollection<SizeBundleInfo> SizeBundles { get; private set; }
    /// <summary>
    /// 型体覆盖范围
    /// </summary>
    [Reactive] public partial CCollection<SizeGroupInfo> SizeGroups { get; private set; }
    /// <summary>
    /// 选定的型体覆盖范围
    /// </summary>
    [Reactive] public partial ObservableCollection<SizeGroupInfo> SelectedSizeGroups { get; private set; }

    /// <summary>
    /// Never replaced, unlike the reactive collections, so anything bound to it keeps the same
    /// instance.
    /// </summary>
    private readonly ObservableCollection<SizeBundleInfo> _selectedSizeBundleList = new ObservableCollection<SizeBundleInfo>();

    /// <summary>
    /// 选定的型体组合
    /// </summary>
    public ObservableCollection<SizeBundleInfo> SelectedSizeBundleList => _selectedSizeBundleList;



    /// <summary>
    /// 型体总量是否可编辑
    /// 使用宽型体模式重排时,总量设置无效
    /// </summary>
    [Reactive] public partial bool CanEditTotal { get; set; }

    /// <summary>
    /// 型体覆盖范围是否可以删除
    /// </summary>
    public IObservable<bool> CanDelete =>
        this.WhenAnyValue(t => t.SelectedSizeGroups.Count).Select(item => item > 0);

    /// <summary>
    /// Exposes CanEdit as a delegate; each call may show a message box, so asking has a visible
    /// side effect.
    /// </summary>
    public Func<bool> CanEditFunc => CanEdit;

    public SizeEditControlViewModel()
    {
        SizeBundles = new CCollection<SizeBundleInfo>();
        SizeGroups = new CCollection<SizeGroupInfo>();
        SelectedSizeGroups = new ObservableCollection<SizeGroupInfo>();
        CanEditTotal = true;
    }

    private bool CanEdit()
    {
        // Example: with one size group present the message is shown and false is returned; with
        // zero groups editing is allowed without a prompt.
        if (SizeGroups.Count > 0)
        {
            MessageBox.Show(
                "使用宽型体模式重排时,无法编辑以下字段.\n使用网格视图,用户控制型体数量,配比即可设置型体数量.\n或是在【型体编辑】面板中删除型体组合以还原宽楦重排.",
                "型体编辑",
                MessageBoxButton.OK, MessageBoxImage.Information);
            return false;
        }
        return true;
    }


    [ReactiveCommand]
    public void TotalChanged(SizeBundleInfo s)
    {
        //调整
        SelectedSizeBundleList.Where(item => item != s).ForEach(item =>
        {
            // Copies the edited bundle's Total onto every other selected bundle, skipping s
            // itself; Refresh runs once per copied item, so three selected bundles that include s
            // cause two refreshes.
            item.Total = s.Total;
            SizeGroups.Refresh();
        });
    }

    [ReactiveCommand]
    public void NormalChanged(SizeBundleInfo s)
    {
        //调整
        SelectedSizeBundleList.Where(item => item != s).ForEach(item =>
        {
            // Same propagation as TotalChanged, applied to Normal.
            item.Normal = s.Normal;
            SizeGroups.Refresh();
        });
    }

    [ReactiveCommand]
    public void ReverseChanged(SizeBundleInfo s)
    {
        //调整
        SelectedSizeBundleList.Where(item => item != s).ForEach(item =>
        {
            // Same propagation as TotalChanged, applied to Reverse.
            item.Reverse = s.Reverse;
            SizeGroups.Refresh();
        });
    }

    private string _sampleSize = string.Empty;

    [ReactiveCommand]
    public void AddSizeGroup()
    {
        // The dialog view model is resolved from the app's service container on each call and
        // receives the current collection references and sample size set by Update.
        App.Current.Services.GetRequiredService<SizeGroupAddViewModel>().ShowDialog(SizeBundles, SizeGroups, _sampleSize);
    }


    /// <summary>
    /// 底部命令
    /// </summary>
    [ReactiveCommand(CanExecute = nameof(CanDelete))]
    public void DeleteSizeGroup()
    {
        // ToList takes a snapshot first, so removing from SizeGroups cannot disturb the
        // enumeration of the selection; CanDelete keeps this from running on an empty selection.
        SelectedSizeGroups.ToList().ForEach(d =>
        {
            SizeGroups.Remove(d);
        });
    }

    /// <summary>
    /// 数据绑定
    /// </summary>
    /// <param name="bundle"></param>
    /// <param name="group"></param>
    public void Update(CCollection<SizeBundleInfo> bundle, CCollection<SizeGroupInfo> group, string sampleSize)
    {
        // Replaces the collections rather than copying items; the reactive setters raise change
        // notifications so bindings pick up the new instances.
        this.SizeBundles = bundle;
        this.SizeGroups = group;
        _sampleSize = sampleSize;
    }
}
