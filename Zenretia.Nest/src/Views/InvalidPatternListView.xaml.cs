using System.Windows;
using System.Windows.Controls;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.Views
{
    public partial class InvalidPatternListView : UserControl
    {
        public InvalidPatternListView()
        {
            InitializeComponent();
        }
    }
}
