// Stand-in for the Wizard library's Wizard: shows one page at a time, by index.
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Wizard;

public class Wizard : TabControl
{
    public int SelectedPageIndex
    {
        get => SelectedIndex;
        set => SelectedIndex = value;
    }
}
