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
using static Zenretia.UI.CommonDialogs;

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
            MarkerDir = NestFolderDirectory;
        }

        [ReactiveCommand]
        public void SelectFile(object parameter)
        {

            if (parameter is not NewProjectViewModel project || ImportDxfDialog() is not string filepath) return;


            using var cursor = new WaitCursor();

            CDesign design;
            try
            {
                if (CDesign.Load(filepath) is not CDesign cdesign)
                {
                    MessageBox.Show(string.Concat(Resources.Strings.OpenFileError, "\n", filepath), Resources.Strings.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                design = cdesign;
            }
            catch (Zenretia.Nest.IO.IncompatibleProjectFileVersionException)
            {
                MessageBox.Show(
                    string.Concat(Resources.Strings.FileHigherVersionMessage, "\n", filepath),
                    Reflection.ApplicationName,
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning
                );
                return;
            }

            if (design.Layers.Count < 1)
            {
                MessageBox.Show(string.Concat(Resources.Strings.OpenFileError, "\n", filepath), Resources.Strings.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            var errorMessage = new List<string>();
            foreach (var piece in design.Layers)
            {
                var path = piece.Path;
                if (path is null || !path.IsValid())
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
                if (_DialogService is not null)
                    new InvalidPatternListViewModel(_DialogService).ShowDialog(errorMessage, filepath);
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
                if (disposing) (Design as IDisposable)?.Dispose();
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
