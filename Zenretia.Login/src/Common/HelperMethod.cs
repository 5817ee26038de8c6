using System.Diagnostics;

namespace Zenretia.Login.Common
{
    internal static class HelperMethod
    {
        /// <summary>Whether another process of this program runs.</summary>
        /// <param name="type">the program type (this program's process is looked for)</param>
        public static bool AlreadyExistsProcess(string type)
        {
            using var current = Process.GetCurrentProcess();
            return Process.GetProcessesByName(current.ProcessName).Length > 1;
        }
    }
}
