using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Zenretia.Actipro.Localization
{
    public static partial class SharedLocalizer
    {
        static IDictionary<string, string>? ReadResource(Assembly assembly, string resourceName)
        {
            using var stream = assembly.GetManifestResourceStream(resourceName);
            if (stream is null)
            {
                return null;
            }
            using var reader = new StreamReader(stream);
            return PropertyResourceReader.Parse(reader.ReadToEnd());
        }
    }
}
