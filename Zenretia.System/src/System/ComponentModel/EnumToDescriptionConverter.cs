using System.Collections.Generic;
using System.Reflection;

namespace System.ComponentModel;

public class EnumToDescriptionConverter: EnumConverter
{
    private readonly Type _enumType;

    private readonly Dictionary<object, DescriptionAttribute?> _cache = [];

    public EnumToDescriptionConverter(Type type) : base(type)
    {
        _enumType = type;

        foreach (var enumValue in Enum.GetValues(type))
        {
            var fi = type.GetField(enumValue.ToString()!);
            if (fi is not null)
            {
                var attr = Attribute.GetCustomAttribute(fi,
                    typeof(DescriptionAttribute)) as DescriptionAttribute;

                _cache.Add(enumValue, attr);
            }
        }
    }

    public override object? ConvertTo(ITypeDescriptorContext? context,
        System.Globalization.CultureInfo? culture, object? value, Type destinationType)
    {
        if (destinationType == typeof(string))
        {
            if (value != null && _cache.TryGetValue(value,
                out DescriptionAttribute? descriptionAttribute))
            {
                if (descriptionAttribute != null &&
                    !string.IsNullOrWhiteSpace(descriptionAttribute.Description))
                {
                    return descriptionAttribute.Description;
                }

                return value.ToString();
            }

            return string.Empty;
        }

        return base.ConvertTo(context, culture, value, destinationType);
    }

    public override bool CanConvertTo(ITypeDescriptorContext? context, Type? destinationType)
    {
        return destinationType == typeof(string);
    }

    public override object? ConvertFrom(ITypeDescriptorContext? context,
        System.Globalization.CultureInfo? culture, object value)
    {
        if (value is string descriptionString)
        {
            foreach (var keyValue in _cache)
            {
                if (keyValue.Value is not null &&
                    keyValue.Value.Description.Equals(descriptionString))
                {
                    return keyValue.Key;
                }
            }

            return Enum.Parse(_enumType, descriptionString);
        }

        return base.ConvertFrom(context, culture, value);
    }

    public override bool CanConvertFrom(ITypeDescriptorContext? context, Type? srcType)
    {
        return srcType == typeof(string);
    }
}
