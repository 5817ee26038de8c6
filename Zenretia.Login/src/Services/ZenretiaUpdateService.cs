namespace Zenretia.Login.Services
{
    public class ZenretiaUpdateService
    {
        private readonly ZenretiaLoginService _loginService;
        public ZenretiaLoginService LoginService => _loginService;

        public ZenretiaUpdateService(ZenretiaLoginService loginService)
        {
            _loginService = loginService;
        }

        public bool ShowUpdate
        {
            get
            {
                return Settings.Default.ShowUpdate;
            }
            set
            {
                if (Settings.Default.ShowUpdate == value) return;
                Settings.Default.ShowUpdate = value;
                Settings.Default.Save();
            }
        }
        /// <summary>Offers a newer version; false once its update program runs, so the program ends.</summary>
        public bool CheckForUpdate() => !Run();

        public bool Run()
        {
            try
            {
                var version = CheckServerVersion();
                if (version == null) return false;
                if (!Common.HelperMethod.AlreadyExistsProcess(LoginService.Type))
                {
                    Common.TempFile.CheckUpdateProgram(LoginService.Type, version);
                    return true;
                }

                if (ShowUpdate == false) return false;

                // 사용자가 아니요를 선택할경우
                var sb = new System.Text.StringBuilder();
                sb.AppendLine(Properties.Resources.Would_you_like_to_update);
                sb.AppendLine();
                if (System.Windows.MessageBox.Show(sb.ToString(), Properties.Resources.Update, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) != System.Windows.MessageBoxResult.Yes)
                    return false;

                Common.TempFile.CheckUpdateProgram(LoginService.Type, version);
                return true;
            }
            catch { }

            return false;
        }
        private string CheckServerVersion()
        {
            string serverVersion = LoginService.GetVersion();
            if (string.IsNullOrEmpty(serverVersion)) return null;
            var ver = System.Version.Parse(serverVersion);
            var runtimeVer = System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version;

            // 버전  이 같을경우 업데이트 할필요 없음
            if (runtimeVer >= ver) return null;
            return serverVersion;
        }
    }
}
