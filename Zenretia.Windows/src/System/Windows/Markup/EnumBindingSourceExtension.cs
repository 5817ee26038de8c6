using System.Reflection;

namespace System.Windows.Markup;

[MarkupExtensionReturnType(typeof(Array))]
public class EnumBindingSourceExtension : MarkupExtension
{
    private Type? _enumType;
    private bool _byDeclared;

    public Type? EnumType 
    { 
        get => _enumType;
        set
        {
            if (value != _enumType)
            {
                if (null != value)
                {
                    var enumType = Nullable.GetUnderlyingType(value) ?? value;
                    if (!enumType.IsEnum)
                    {
                        throw new ArgumentException("The type must be `Enum`");
                    }
                }

                _enumType = value;
            }
        }
    }
    public bool ByDeclared { get => _byDeclared; set => _byDeclared = value; }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        if (EnumType == null) throw new InvalidOperationException("The EnumType is required");

        var underlyingType = Nullable.GetUnderlyingType(EnumType) ?? EnumType;
        var enumValues = ByDeclared ? underlyingType.GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(x=>x.FieldType == EnumType)
                .Select(x=>x.GetValue(null))
                .ToArray() :
                Enum.GetValues(underlyingType);

        if (EnumType == underlyingType) return enumValues;

        Array tempArray = Array.CreateInstance(underlyingType, enumValues.Length + 1);
        enumValues.CopyTo(tempArray, 1);
        return tempArray;
    }
}
