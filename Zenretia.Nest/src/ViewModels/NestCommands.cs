using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace Zenretia.Nest.ViewModels
{
    public static class NestCommands
    {
        private static readonly List<CommandInfo> infos = GetCommandInfos().ToList();

        private static readonly List<KeyBinding> keyBindings = GetKeyBindings().ToList();

        public static List<CommandInfo> Infos => NestCommands.infos;

        public static List<KeyBinding> KeyBindings => NestCommands.keyBindings;

        private static IEnumerable<CommandInfo> GetCommandInfos()
        {
            var list = new List<CommandInfo>
            {
                new CommandInfo(nameof(MainViewModel.NewProjectCommand), Key.N, ModifierKeys.Control),
                new CommandInfo(nameof(MainViewModel.OpenMarkerCommand), Key.O, ModifierKeys.Control),
                new CommandInfo(nameof(MainViewModel.SaveMarkerCommand), Key.S, ModifierKeys.Control),
                new CommandInfo(nameof(MainViewModel.UndoEditCommand), Key.Z, ModifierKeys.Control),
                new CommandInfo(nameof(MainViewModel.RedoEditCommand), Key.Y, ModifierKeys.Control),
                new CommandInfo(nameof(MainViewModel.CopySelectionCommand), Key.C, ModifierKeys.Control),
                new CommandInfo("CurrentWork.Layout.UnplaceCommand", Key.Delete),
                new CommandInfo("CurrentWork.Layout.RotatePlaceCommand", Key.R, ModifierKeys.Control),
                new CommandInfo("CurrentWork.Layout.LockCommand", Key.L, ModifierKeys.Control),
                new CommandInfo(nameof(MainViewModel.SelectAllCommand), Key.A, ModifierKeys.Control),
                new CommandInfo("CurrentWork.Layout.UnselectAllCommand", Key.D, ModifierKeys.Control | ModifierKeys.Shift),
            };
            return list;
        }

        private static IEnumerable<KeyBinding> GetKeyBindings()
        {
            foreach (var info in Infos)
            {
                yield return CreateKeyBinding(info);
            }
        }

        private static KeyBinding CreateKeyBinding(CommandInfo info)
        {
            var keyBinding = new KeyBinding()
            {
                Key = info.Key,
                Modifiers = info.Modifiers,
            };
            if (!string.IsNullOrEmpty(info.CommandPath))
            {
                BindingOperations.SetBinding(keyBinding, InputBinding.CommandProperty, new Binding(info.CommandPath));
            }
            if (!string.IsNullOrEmpty(info.CommandParameterPath))
            {
                BindingOperations.SetBinding(keyBinding, InputBinding.CommandParameterProperty, new Binding(info.CommandParameterPath));
            }
            return keyBinding;
        }
    }
}
