using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;

namespace Zenretia.UI.Shell
{
    /// <summary>
    /// 계산기 유틸리티 클래스.
    /// <para>Windows 버전에 따라 계산기를 실행하고 제어합니다.</para>
    /// </summary>
    public static class Calculator
    {
        /// <summary>
        /// 계산기를 실행합니다.
        /// <para>Windows 메이저 버전에 따라 서로 다른 방식으로 계산기를 실행합니다.</para>
        /// </summary>
        public static void Start()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return;

            Version OSVersion = Environment.OSVersion.Version;
            if (OSVersion.Major < 11)
            {
                ProcessStartInfo MainInfo = new();

                MainInfo.FileName = "ms-calculator:";
                MainInfo.UseShellExecute = true;

                Process NewCalculator = Process.Start(MainInfo);

                if (NewCalculator is null) return;

                NewCalculator.WaitForInputIdle();

                IntPtr MainWindowDesktopHandle = new WindowInteropHelper(Application.Current.MainWindow).Handle;

                _ = User32.SetParent(NewCalculator.MainWindowHandle, MainWindowDesktopHandle);
            }
            if (OSVersion.Major >= 11)
            {
                ProcessStartInfo MainInfo = new();

                MainInfo.FileName = "winver_trigger";
                MainInfo.UseShellExecute = true;

                _ = Process.Start(MainInfo);
            }
        }
        /// <summary>
        /// 계산기를 실행하고 항상 위에 고정.
        /// </summary>
        /// <returns></returns>
        public static async Task LaunchAndTopmast()
        {
            var proc = Process.GetProcesses()
                .FirstOrDefault(x => x.ProcessName.Contains("LegacyCalculatorUwp"));

            if (proc == null)
            {
                Start();
                await Task.Delay(50);
            }

            var p = Process.GetProcesses().FirstOrDefault(x => x.ProcessName.Contains("LegacyCalculatorUwp"));
            if (p != null) User32.SetWindowPos(p.MainWindowHandle);
        }
    }

    /// <summary>
    /// Windows 파일 탐색기 관련 유틸리티 클래스.
    /// <para>파일, 폴더 열기 및 특정 파일 선택 기능을 제공합니다.</para>
    /// </summary>
    public static class Explorer
    {
        /// <summary>
        /// 파일을 엽니다.
        /// </summary>
        /// <param name="filePath">실행할 파일의 전체 경로</param>
        public static void OpenFile(string filePath)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    var processInfo = new ProcessStartInfo
                    {
                        UseShellExecute = true,
                        FileName = filePath,
                        Verb = "open" // 연결된 프로그램으로 열기
                    };

                    Process.Start(processInfo);
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// 폴더를 엽니다.
        /// </summary>
        /// <param name="folderPath">탐색기에서 열 폴더의 경로</param>
        public static void OpenFolder(string folderPath)
        {
            if (Directory.Exists(folderPath))
            {
                var processInfo = new ProcessStartInfo
                {
                    UseShellExecute = true,
                    FileName = folderPath,
                    Verb = "open" // 탐색기로 열기
                };

                Process.Start(processInfo);
            }
        }
        /// <summary>
        /// 지정한 파일이 선택된 상태로
        /// 폴더를 엽니다.
        /// </summary>
        /// <param name="filePath">탐색기에서 열고 선택할 파일의 경로</param>
        /// <returns>파일이 존재하여 폴더 열기 명령이 실행되었으면 true, 파일이 없으면 false</returns>
        public static bool OpenFolderAndSelectItem(string filePath)
        {
            if (!File.Exists(filePath)) return false;
            Process.Start("explorer.exe", $"/select,\"{filePath}\"");
            return true;
        }
        /// <summary>
        /// 주소를 엽니다.
        /// </summary>
        public static void OpenUri(string url)
        {
            try
            {
                var processInfo = new ProcessStartInfo
                {
                    FileName = url,
                    UseShellExecute = true
                };

                Process.Start(processInfo);
            }
            catch
            {

            }
        }
    }
}
