using System.Windows;
using System.Windows.Input;

namespace Zenretia.Nest.ViewModels
{
    public class CommandInfo
    {
        private static KeyGestureConverter converter = new KeyGestureConverter();

        public CommandInfo(string commandPath, Key key, ModifierKeys modifiers = ModifierKeys.None)
            : this(commandPath, null, key, modifiers) { }

        public CommandInfo(string commandPath, string commandParameterPath, Key key, ModifierKeys modifiers = ModifierKeys.None)
        {
            this.CommandPath = commandPath;
            this.Key = key;
            this.CommandParameterPath = commandParameterPath;
            this.Modifiers = modifiers;
        }

        public CommandInfo(string commandPath, string gesture)
        {
            this.CommandPath = commandPath;
            if (converter.ConvertFrom(gesture) is KeyGesture keyGesture)
            {
                this.Key = keyGesture.Key;
                this.Modifiers = keyGesture.Modifiers;
            }
        }

        public CommandInfo(string commandPath, string commandParameterPath, string gesture)
        {
            this.CommandPath = commandPath;
            this.CommandParameterPath = commandParameterPath;
            if (converter.ConvertFrom(gesture) is KeyGesture keyGesture)
            {
                this.Key = keyGesture.Key;
                this.Modifiers = keyGesture.Modifiers;
            }
        }

        public string CommandPath { get; }

        public string CommandParameterPath { get; }

        public Key Key { get; }

        public ModifierKeys Modifiers { get; }
    }
}
