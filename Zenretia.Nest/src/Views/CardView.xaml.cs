using System.Text.Json;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using Zenretia.Nest.Configurations;
using Zenretia.Nest.Tools;
using Zenretia.Nest.ViewModels;

namespace Zenretia.Nest.Views
{
    /// <summary>
    /// Interaction logic for CardView.xaml
    /// </summary>
    public partial class CardView : System.Windows.Controls.UserControl
    {
        public CardView()
        {
            InitializeComponent();

            CardSKElement.MouseDown += CardSKElementMouseDown;
            CardSKElement.MouseMove += CardSKElementMove;      
        }

        private void CardSKElementMove(object sender, MouseEventArgs e)
        {
            CardSKElement.Focus();
        }

        private void CardSKElementMouseDown(object sender, MouseEventArgs e)
        {
            CardSKElement.Focus();
        }
    }
}
