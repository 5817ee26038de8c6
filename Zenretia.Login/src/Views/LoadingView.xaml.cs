#pragma warning disable CA1050, CS0108, CS1057, WPF0041

namespace Zenretia.Login.Views
{
    /// <summary>
    /// LoadingView.xaml에 대한 상호 작용 논리
    /// </summary>
    public class LoadingView : global::System.Windows.Window, global::System.Windows.Markup.IComponentConnector
    {
        #region "Connections"

        internal global::Zenretia.Login.Views.LoadingView root;
        internal global::System.Windows.Controls.Image Splash;

        bool bInitCompleted;
        #endregion

        /// <summary>Off once the user has gone to the sign-up site.</summary>
        public bool IsShowSignup { get; set; } = true;

        public LoadingView(string programType)
        {
            this.InitializeComponent();

            if (programType == nameof(Zenretia.LauncherType.Distributor))
            {
                Splash.Source = new global::System.Windows.Media.Imaging.BitmapImage(new global::System.Uri("pack://application:,,,/Zenretia.Login;Component/images/distributor_login.png"));
            }
            else if (programType == nameof(Zenretia.LauncherType.Gamer))
            {
                Splash.Source = new global::System.Windows.Media.Imaging.BitmapImage(new global::System.Uri("pack://application:,,,/Zenretia.Login;Component/images/gamer_login.png"));
            }
            else if (programType == nameof(Zenretia.LauncherType.Placement))
            {
                Splash.Source = new global::System.Windows.Media.Imaging.BitmapImage(new global::System.Uri("pack://application:,,,/Zenretia.Login;Component/images/distributor_login.png"));
            }
            else
                throw new global::System.InvalidCastException();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.12.0")]
        public void InitializeComponent()
        {
            if (this.bInitCompleted)
            {
                return;
            }
            this.bInitCompleted = true;

            global::System.Uri resourceLocater = new global::System.Uri("/Zenretia.Login;component/views/loadingview.xaml", global::System.UriKind.Relative);
            global::System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.12.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void global::System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
            case 1:
                this.root = ((global::Zenretia.Login.Views.LoadingView)(target));
                return;
            case 2:
                this.Splash = ((global::System.Windows.Controls.Image)(target));
                return;
            default:
            this.bInitCompleted = true;
            return;
            }
        }
    }
}
