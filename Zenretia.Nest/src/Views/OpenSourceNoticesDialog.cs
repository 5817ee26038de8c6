using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Zenretia.Nest.Resources;

namespace Zenretia.Nest.Views
{
    /// <summary>
    /// The libraries that the program runs with: each loaded assembly that is not the program's own, with its version.
    /// </summary>
    public class OpenSourceNoticesDialog : Window
    {
        public OpenSourceNoticesDialog()
        {
            Title = Strings.Open_source_notices;
            Width = 480;
            Height = 400;
            Content = new ListBox
            {
                ItemsSource = AppDomain.CurrentDomain.GetAssemblies()
                    .Select(a => a.GetName())
                    .Where(n => n.Name is { } name && !name.StartsWith("Zenretia", StringComparison.Ordinal) && !name.StartsWith("System", StringComparison.Ordinal) && !name.StartsWith("Microsoft.Win32", StringComparison.Ordinal))
                    .Select(n => $"{n.Name} {n.Version}")
                    .Order()
                    .ToList(),
            };
        }
    }
}
