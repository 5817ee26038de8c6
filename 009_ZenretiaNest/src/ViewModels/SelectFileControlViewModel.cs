using System.Windows.Input;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Windows;
using Microsoft.Win32;
using NetTopologySuite.Operation.Valid;
using Zenretia.CAD;
using Zenretia.CAD.IO;
using Zenretia.CAD.Models;
using Zenretia.Interface;
using static Zenretia.CAD.Models.CGeometries;
using static Zenretia.Geometrics.Spatial.BoundaryControl;
using static Zenretia.Nest.Models.NestBundle;

namespace Zenretia.Nest.ViewModels
{
    public partial class SelectFileControlViewModel : ReactiveObject, IDisposable
    {
        private IDialogService _DialogService;
        [Reactive]
        public partial string MarkerName { get; set; }

        [Reactive]
        public partial string FilePath { get; set; }

        [Reactive]
        public partial string MarkerDir { get; set; }

        [Reactive]
        public partial CDesign? Design { get; set; }

        [Reactive]
        public partial PatternEditControlViewModel? PatternEdit { get; set; }

        private bool disposedValue;

        public SelectFileControlViewModel(IDialogService dialogService)
        {
            _DialogService = dialogService;
            MarkerName = string.Empty;
            FilePath = string.Empty;
            MarkerDir = Configurations.DataDirectory;
        }

        [ReactiveCommand]
        public void SelectFile(object parameter)
        {

            if (parameter is not NewProjectViewModel project || OpenDxfDialog() is not string filepath) return;


            using var cursor = new WaitCursor();

            CDesign design;
            try
            {
                if (CDesign.Load(filepath) is not CDesign cdesign) throw new Exception();
                design = cdesign;
            }
            catch (HigherVersionException)
            {
                MessageBox.Show(
                    NestMessages.ErrApplicationVersionTooLow,
                    NestMessages.Information,
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning
                );
                return;
            }

            if (design.Layers.Count < 1)
            {
                AlgoLibrary.ShowMessage(RS.LM_DESIGN_HAS_NO_LAYERS, TRS.LargeErrorIcon);
                return;
            }

            var errorMessage = new List<string>();
            foreach (var piece in design.Layers)
            {
                var path = piece.Path;
                if (path is null || !IsValid(path))
                {
                    errorMessage.Add(piece.ToString());
                    continue;
                }

                var geometry = path.ToGeometry();
                if (!geometry.IsValid)
                {
                    TopologyValidationError validationError = new IsValidOp(geometry).ValidationError;
                    Debug.WriteLine(validationError);
                    Trace.WriteLine(validationError);
                    errorMessage.Add(piece.ToString());
                }
            }
            if (errorMessage.Count > 0)
            {
                cursor.Dispose();
                _DialogService?.SetUIContext(project);
                if (_DialogService is not null)
                    DisplayErrorMessageViewModel.ShowDialog(_DialogService.UIContext!, errorMessage, filepath);
                return;
            }
            Design = design;
            PatternEdit = new PatternEditControlViewModel(Design);
            FilePath = filepath;
            if (string.IsNullOrEmpty(MarkerName))
                MarkerName = Path.GetFileNameWithoutExtension(FilePath);
            if (string.IsNullOrEmpty(MarkerDir))
                MarkerDir = Path.GetDirectoryName(FilePath) ?? string.Empty;
        }

        [ReactiveCommand]
        public void SelectFolder()
        {
            using var dlg = new Forms.FolderBrowserDialog()
            {
                Description = "Select Directory",
                UseDescriptionForTitle = true,
                ShowNewFolderButton = true,
                InitialDirectory = FilePath
            };
            if (dlg.ShowDialog() is Forms.DialogResult.OK)
                MarkerDir = dlg.SelectedPath;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing) Design?.Dispose();
                Design = null;
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
