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
                new CommandInfo(nameof(MainViewModel.NewSession), Key.N, ModifierKeys.Control),
                new CommandInfo(nameof(MainViewModel.OpenSession), Key.O, ModifierKeys.Control),
                new CommandInfo(nameof(MainViewModel.SaveSession), Key.S, ModifierKeys.Control),
                new CommandInfo(nameof(MainViewModel.Undo), Key.Z, ModifierKeys.Control),
                new CommandInfo(nameof(MainViewModel.Redo), Key.Y, ModifierKeys.Control),
                new CommandInfo(nameof(MainViewModel.Copy), Key.C, ModifierKeys.Control),
                new CommandInfo(nameof(MainViewModel.Paste), Key.V, ModifierKeys.Control),
                new CommandInfo(nameof(MainViewModel.Cut), Key.X, ModifierKeys.Control),
                new CommandInfo(nameof(MainViewModel.Duplicate), Key.D, ModifierKeys.Control),
                new CommandInfo(nameof(MainViewModel.RemoveSelected), Key.Delete),
                new CommandInfo(nameof(MainViewModel.RotateSelected), Key.R, ModifierKeys.Control),
                new CommandInfo(nameof(MainViewModel.RotateSelectedCCW), Key.E, ModifierKeys.Control),
                new CommandInfo(nameof(MainViewModel.MirrorSelected), Key.M, ModifierKeys.Control),
                new CommandInfo(nameof(MainViewModel.LockToggleSelected), Key.L, ModifierKeys.Control),
                new CommandInfo(nameof(MainViewModel.InfoSelected), Key.I, ModifierKeys.Control),
                new CommandInfo(nameof(MainViewModel.InspectSelected), Key.F9, ModifierKeys.Shift),
                new CommandInfo(nameof(MainViewModel.SelectAll), Key.A, ModifierKeys.Control),
                new CommandInfo(nameof(MainViewModel.DeselectAll), Key.D, ModifierKeys.Control | ModifierKeys.Shift),
                new CommandInfo(nameof(MainViewModel.DiscardChanges), Key.Escape),
                new CommandInfo(nameof(MainViewModel.ShowClipperPanel), Key.F1),
                new CommandInfo(nameof(MainViewModel.ShowSmartNestPanel), Key.F2),
                new CommandInfo(nameof(MainViewModel.ShowFillPatternPanel), Key.F3),
                new CommandInfo(nameof(MainViewModel.ShowActivityPanel), Key.F4),
                new CommandInfo(nameof(MainViewModel.ShowLayerPanel), Key.F5),
                new CommandInfo(nameof(MainViewModel.ShowMaterialPanel), Key.F6),
                new CommandInfo(nameof(MainViewModel.ShowLibraryPanel), Key.F7),
                new CommandInfo(nameof(MainViewModel.ShowInstancesPanel), Key.F8),
                new CommandInfo(nameof(MainViewModel.ShowPropertiesPanel), Key.F9),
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
