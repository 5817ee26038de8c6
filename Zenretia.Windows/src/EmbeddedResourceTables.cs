using System.Windows.Controls;

/// <summary>
/// The numbers the WPF extensions read by index. The table they came from is not in the repository; each
/// index holds the value its caller needs, worked out from the code around the call.
/// </summary>
internal static class EmbeddedResourceTables
{
    public static int GetIntTableValue(int index) => index switch
    {
        11 => (int)ValidationStep.UpdatedValue, // MinMaxValidationRule reads the bound value through the BindingExpression it is handed
        _ => throw new ArgumentOutOfRangeException(nameof(index)),
    };
}
