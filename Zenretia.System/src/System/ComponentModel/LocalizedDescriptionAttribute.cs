namespace System.ComponentModel;

public class LocalizedDescriptionAttribute(string resourceKey, Type resourceType)
    : DescriptionAttribute
{
    private readonly string _resourceKey = resourceKey;
    private readonly Resources.ResourceManager _resource = new(resourceType);

    public static System.Globalization.CultureInfo? CultureInfo { get; set; } =
        System.Globalization.CultureInfo.CurrentCulture;

    public override string Description
    {
        get
        {
            string description = _resource.GetString(_resourceKey,
                CultureInfo)!;
            return string.IsNullOrWhiteSpace(description)
                ? string.Format("[[{0}]]", _resourceKey)
                : description;
        }
    }
}
