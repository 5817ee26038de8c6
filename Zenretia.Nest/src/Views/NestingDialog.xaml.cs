using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Bars;

namespace Zenretia.Nest.Views
{
    public partial class NestingDialog : RibbonWindow
    {
        public NestingDialog()
        {
            InitializeComponent();
        }

        private void IntegerTypeRestrictedInputBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !int.TryParse(e.Text, out int t);
        }
    }
}
