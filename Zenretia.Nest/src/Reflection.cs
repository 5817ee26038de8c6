using System.Reflection;

namespace Zenretia.Nest
{
    /// <summary>What the program's assembly says of itself.</summary>
    internal static class Reflection
    {
        public static string ApplicationName =>
            typeof(Reflection).Assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? typeof(Reflection).Assembly.GetName().Name!;
    }
}
