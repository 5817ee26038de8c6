using ReactiveUI;
using ReactiveUI.SourceGenerators;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Zenretia.Nest.Configurations;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.ViewModels
{
    public partial class PenSettingsViewModel : ReactiveObject
    {
        private readonly DialogViewModel _dialog;
        private readonly List<int> _availablePens;
        private readonly ICommand _submitCommand;
        private readonly ICommand _cancelCommand;

        [Reactive]
        private int _boundaryPen;

        [Reactive]
        private int _punchHolePen;

        [Reactive]
        private int _notchPen;

        [Reactive]
        private int _internalPen;

        [Reactive]
        private int _labelPen;

        [Reactive]
        private int _textPen;
        
        public DialogViewModel Dialog => _dialog;

        public PenSettingsViewModel()
        {
            _dialog = new DialogViewModel();
            _availablePens = Enumerable.ToList(Enumerable.Range(1, 23));
            BoundaryPen = 1;
            PunchHolePen = 4;
            NotchPen = 1;
            InternalPen = 1;
            _submitCommand = ReactiveCommand.Create(Submit);
            LabelPen = 12;
            TextPen = 6;
            _cancelCommand = ReactiveCommand.Create(Cancel);
            LoadSettings();
        }

        private void LoadSettings()
        {
            TextPen = MkSettings.Default.TextPen;
            NotchPen = MkSettings.Default.NotchPen;
            InternalPen = MkSettings.Default.InternalPen;
            BoundaryPen = MkSettings.Default.BoundaryPen;
            PunchHolePen = MkSettings.Default.PunchHolePen;
            LabelPen = MkSettings.Default.LabelPen;
        }

        private void SaveSettings()
        {
            MkSettings.Default.TextPen = TextPen;
            MkSettings.Default.LabelPen = LabelPen;
            MkSettings.Default.PunchHolePen = PunchHolePen;
            MkSettings.Default.BoundaryPen = BoundaryPen;
            MkSettings.Default.InternalPen = InternalPen;
            MkSettings.Default.NotchPen = NotchPen;
            MkSettings.Default.Save();
        }

        public List<int> AvailablePens => _availablePens;

        public ICommand SubmitCommand => _submitCommand;

        public ICommand CancelCommand => _cancelCommand;

        private void Submit()
        {
            SaveSettings();
            Dialog.Result = true;
        }

        private void Cancel()
        {
            Dialog.Result = false;
        }
    }
}
