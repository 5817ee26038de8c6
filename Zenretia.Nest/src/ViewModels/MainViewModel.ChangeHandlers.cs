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
    #region Methods

    private void OnProjectChanged(MkProject value)
    {
      UpdateTitle();
      RefreshStatusBar();
    }

    private void OnViewPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      CurrentWork?.RefreshViews();
    }

    void ActivateWorkspace(WorkspaceViewModel child)
    {
      var wvm = CurrentWork;
      if (wvm is null) return;
      wvm.RefreshViews();
      UpdateTitle();
    }

    private void OnMarkerSelectionChanged(
      (WorkspaceViewModel workspace
      , MkMarker marker
      , MkSizeGroup[][] sizeGroups) args)
    {
      RefreshStatusBar();
    }

    private void OnProjectLoaded(MkProject project)
    {
      if (project is null) Window.DocumentName = null;
    }

    private void OnSizeGroupsChanged(
      (WorkspaceViewModel workspace
      , MkMarker marker
      , int first
      , int second
      , int third) args)
    {
      UpdateString();
    }

    private void OnDimensionsChanged(
      (int first
      , int second
      , int third) args)
    {
      UpdateString();
    }

    private void OnTitleChanged(string title)
    {
      if (!string.IsNullOrEmpty(title))
      {
        Window.DocumentName = Path.GetFileNameWithoutExtension(title);
      }
    }

    private void SetSelectedIndex(int index)
    {
      RefreshStatusBar();
    }

    private void RefreshLayout()
    {
      CurrentWork?.RefreshViews();
    }

    #endregion Methods
  }
}
