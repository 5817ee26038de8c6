#pragma warning disable CA1050, CS0108, CS1057, WPF0041

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace Zenretia.Login.Views
{
    /// <summary>
    /// LoginView.xaml에 대한 상호 작용 논리
    /// </summary>
    public class LoginView : global::System.Windows.Window, global::System.Windows.Markup.IComponentConnector
    {
        #region "Connections"

        internal global::Zenretia.Login.Views.LoginView root;
        internal global::System.Windows.Controls.Image IconImage;

        internal global::System.Windows.Controls.ComboBox cbID;

        internal global::System.Windows.Controls.PasswordBox pbPW;

        internal global::System.Windows.Controls.TextBlock plain;

        internal global::System.Windows.Controls.CheckBox cbAutoLogin;

        internal global::System.Windows.Documents.Hyperlink SignUp;

        internal global::System.Windows.Documents.Hyperlink FindIDPW;

        bool bInitCompleted;
        #endregion

        public LoginView()
        {
            this.InitializeComponent();

            // [Note] 창 활성화 시 입력 포커스 이동
            this.Activated += delegate
            {
                if (string.IsNullOrEmpty(cbID.Text))
                    Keyboard.Focus(cbID);
                else
                    Keyboard.Focus(pbPW);
            };
        }

        private void UpdateCapsLockToolTip(object sender)
        {
            ToolTip toolTip = pbPW.ToolTip as ToolTip;
            if (toolTip == null)
            {
                ToolTip newToolTip = new ToolTip();
                newToolTip.Content = "Caps Lock이 켜져 있습니다.";
                newToolTip.PlacementTarget = sender as UIElement;
                newToolTip.Placement = PlacementMode.Bottom;
                toolTip = newToolTip;
            }
            toolTip.PlacementTarget = sender as UIElement;

            if ((Keyboard.GetKeyStates(Key.CapsLock) & KeyStates.Toggled) == KeyStates.Toggled)
            {
                toolTip.Placement = PlacementMode.Bottom;
                toolTip.Visibility = Visibility.Visible;
                toolTip.IsOpen = true;
            }
            else
            {
                toolTip.Visibility = Visibility.Collapsed;
                toolTip.IsOpen = false;
            }
        }

        private void pbPW_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext != null)
            {
                ((dynamic)DataContext).PW = ((PasswordBox)sender).Password;
            }
        }

        private void pbPW_KeyDown(object sender, KeyEventArgs e)
        {
            UpdateCapsLockToolTip(sender);
        }

        private void pbPW_GotFocus(object sender, RoutedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            UpdateCapsLockToolTip(sender);

            if (passwordBox != null)
            {
                Dispatcher.BeginInvoke(new Action(() => passwordBox.Clear()), DispatcherPriority.Input);
            }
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

            global::System.Uri resourceLocater = new global::System.Uri("/Zenretia.Login;component/views/loginview.xaml", global::System.UriKind.Relative);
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
                this.root = ((global::Zenretia.Login.Views.LoginView)(target));
                return;
            case 2:
                this.IconImage = ((global::System.Windows.Controls.Image)(target));
                return;
            case 3:
                this.cbID = ((global::System.Windows.Controls.ComboBox)(target));
                return;
            case 4:
                this.pbPW = ((global::System.Windows.Controls.PasswordBox)(target));
                this.pbPW.PasswordChanged += new global::System.Windows.RoutedEventHandler(this.pbPW_PasswordChanged);
                this.pbPW.GotFocus += new global::System.Windows.RoutedEventHandler(this.pbPW_GotFocus);
                this.pbPW.KeyDown += new global::System.Windows.Input.KeyEventHandler(this.pbPW_KeyDown);
                return;
            case 5:
                this.plain = ((global::System.Windows.Controls.TextBlock)(target));
                return;
            case 6:
                this.cbAutoLogin = ((global::System.Windows.Controls.CheckBox)(target));
                return;
            case 7:
                this.SignUp = ((global::System.Windows.Documents.Hyperlink)(target));
                return;
            case 8:
                this.FindIDPW = ((global::System.Windows.Documents.Hyperlink)(target));
                return;
            default:
            this.bInitCompleted = true;
            return;
            }
        }
    }
}
