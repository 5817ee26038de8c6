using Clipper2Lib;
using Microsoft.Win32;
using NetTopologySuite.Geometries;
using ReactiveUI;

using System;
using System.ComponentModel;
using System.IO;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Windows;
using Zenretia.Common;
using Zenretia.Geometrics;
using Zenretia.Login;
using Zenretia.Nest.Configurations;
using Zenretia.Nest.Models;
using Zenretia.Nest.ViewModels;
using Zenretia.Nesting;
using Zenretia.Windows.Docking;
using Zenretia.CAD.IO;
using Zenretia.SystemEx;

namespace Zenretia.Nest.ViewModels
{
  public partial class MainViewModel : ReactiveObject, IDisposable
  {
    internal static void SaveDocument(string filepath, string nestdl)
    {
      var outdir = Path.Combine(Path.GetDirectoryName(filepath), nestdl);
      if (!Directory.Exists(outdir)) Directory.CreateDirectory(outdir);
      var outpath = Path.Combine(outdir, Path.GetFileName(filepath));
      Zenretia.Nest.Exports.SaveMarker4NestExt2Opts(filepath, outpath, v2: true);
    }

    #region Methods

    private void OnProjectChanged(MkProject value)
    {
      CurrentWork?.MarkersView.Apply();
      IsSheetEditingEnabled = value != null;
      CurrentWork?.PartsView.Apply();
      CurrentWork?.SizeBundlesView.Apply();
      CurrentProject = value;
      Toolbarbar_CADFiles.RaiseValueChanged();
    }

    private void OnViewPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      var workspace = CurrentWork;
      if (workspace != null)
      {
        workspace.Canvas.Options.Theme = Settings.Default.Theme;
      }

      Preview.Options.ShowGrid = Settings.Default.ShowGrid;
      Preview.Options.ShowLabels = Settings.Default.ShowLabels;
      Preview.Options.ShowNotches = Settings.Default.ShowNotches;
      Preview.Options.ShowGrainLines = Settings.Default.ShowGrainLines;

      CurrentWork?.SizeBundlesView.Surface.Invalidate();
      CurrentWork?.Canvas.Surface.Invalidate();
    }

    void ActivateWorkspace(WorkspaceViewModel child)
    {
      var wvm = CurrentWork;
      if (wvm is null) return;
      wvm.Canvas.Surface.Invalidate();
    }

    private void OnMarkerSelectionChanged(
      (WorkspaceViewModel workspace
      , MkMarker marker
      , MkSizeGroup[][] sizeGroups) args)
    {
      UpdateMarkerInfo();
    }

    private void OnProjectLoaded(MkProject project)
    {
      HasProject = project != null;
    }

    private void OnSizeGroupsChanged(
      (WorkspaceViewModel workspace
      , MkMarker marker
      , int first
      , int second
      , int third) args)
    {
      UpdateSizeSummary();
    }

    private void OnDimensionsChanged(
      (int first
      , int second
      , int third) args)
    {
      UpdateSizeSummary();
    }

    private void OnTitleChanged(string title)
    {
      if (!string.IsNullOrEmpty(Title))
      {
        Shell.MainWindow.TitleBar.Text = Title;
      }
    }

    private void SetSelectedIndex(int index)
    {
      Toolbarbar_CADFiles.SelectedIndex = index;
    }

    private void SubscribeMarker(MkMarker marker)
    {
      marker.Layout.Changed += OnMarkerChanged;
    }

    private void UnsubscribeMarker(MkMarker marker)
    {
      marker.Layout.Changed -= OnMarkerChanged;
    }

    private void RefreshLayout()
    {
      Toolbarbar_CADFiles.RaiseValueChanged();
    }

    #endregion Methods
  }
}
