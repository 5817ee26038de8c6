using System.Configuration;
using ReactiveUI.SourceGenerators;

namespace Zenretia.Configuration;

public partial class SettingSelectionWithConverter : SettingItem
{
    public object[] Items { get; set; }

    [Reactive]
    public partial object? SelectedItem { get; set; }

    public override void Initialize(SettingsBase settings)
    {
        object[] items = Items;
        int num = (int)Convert.Invoke(settings, GetKey(this));
        for (int i = 0; i < items.Length; i++)
        {
            object obj = items[i];
            Type type = obj.GetType();
            System.Reflection.PropertyInfo? property = type.GetProperty("Value");
            if (property is not null)
            {
                object? obj2 = property.GetValue(obj);
                if (obj2 is int num2 && num2 == num)
                {
                    SelectedItem = obj;
                    break;
                }
            }
        }

        if (SelectedItem is null && Items.Length is not 0)
        {
            SelectedItem = Items[0];
            System.Reflection.PropertyInfo? property2 = SelectedItem.GetType().GetProperty("Value");
            if (property2 is null)
            {
                return;
            }

            property2.GetValue(SelectedItem);
        }
    }

    public override void Apply(SettingsBase settings)
    {
        if (SelectedItem != null)
        {
            System.Reflection.PropertyInfo? property = SelectedItem.GetType().GetProperty("Value");
            if (property != null)
            {
                object? value = property.GetValue(SelectedItem);
                Update(settings, GetKey(this), value);
            }
        }
    }
}
