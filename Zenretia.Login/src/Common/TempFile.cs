using Zenretia.Login.ViewModels;
using Zenretia.Login.Views;

namespace Zenretia.Login.Common
{
    internal static class TempFile
    {
        /// <summary>Downloads the new version's installer to a temporary file and runs it (UpdateView).</summary>
        public static void CheckUpdateProgram(string type, string version)
        {
            new UpdateView(new UpdateViewModel(type, version)).ShowDialog();
        }
    }
}
