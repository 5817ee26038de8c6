using System.Collections.Generic;

namespace Zenretia.Windows.Behaviors
{
    /// <summary>
    /// Represents a toggle operation on multiple objects in an <see cref="System.Windows.Controls.CheckBox"/>
    /// </summary>
    /// <param name="Items">The items to be set to <paramref name="IsChecked"/></param>
    /// <param name="IsChecked">Whether the items shouud be <see cref="System.Windows.Controls.CheckBox.IsChecked"/> or not</param>
    public sealed record CheckBoxMultiToggle(IReadOnlyList<object> Items, bool IsChecked);
}
