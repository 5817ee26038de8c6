using ReactiveUI;
using ReactiveUI.SourceGenerators;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Zenretia.Nest.Configurations;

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
            TextPen = SettingsRepository.GetCurrent().TextPen;
            NotchPen = SettingsRepository.GetCurrent().NotchPen;
            InternalPen = SettingsRepository.GetCurrent().InternalPen;
            BoundaryPen = SettingsRepository.GetCurrent().BoundaryPen;
            PunchHolePen = SettingsRepository.GetCurrent().PunchHolePen;
            LabelPen = SettingsRepository.GetCurrent().LabelPen;
        }

        private void SaveSettings()
        {
            SettingsRepository.GetCurrent().TextPen = TextPen;
            SettingsRepository.GetCurrent().LabelPen = LabelPen;
            SettingsRepository.GetCurrent().PunchHolePen = PunchHolePen;
            SettingsRepository.GetCurrent().BoundaryPen = BoundaryPen;
            SettingsRepository.GetCurrent().InternalPen = InternalPen;
            SettingsRepository.GetCurrent().NotchPen = NotchPen;
            SettingsRepository.GetCurrent().Save();
        }

        public List<int> AvailablePens => _availablePens;

        public ICommand SubmitCommand => _submitCommand;

        public ICommand CancelCommand => _cancelCommand;

        private void Submit()
        {
            SaveSettings();
            Dialog.DialogResult = true;
        }

        private void Cancel()
        {
            Dialog.DialogResult = false;
        }
    }
}
