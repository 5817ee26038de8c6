/*
 * Text box for angle values built on UnitTextBox: each instance shows the translated degree unit
 * and sets ShiftScale to 2, and the static constructor points WPF's default style lookup at this
 * type.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ReactiveUI;
using Zenretia.Properties;
using Zenretia.Windows;
using Zenretia.Windows.VisualTree;
using Zenretia.Windows.VisualTree.Primitives;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using Zenretia.Windows.Utilities;
using System.Windows.Threading;
using Zenretia.UI;

namespace Zenretia.UI
{
    public class AngleTextBox : UnitTextBox
    {
        public AngleTextBox()
        {
            this.Unit = Translations.Degree;
            this.ShiftScale = 2;
        }

        static AngleTextBox()
        {
            // Without this override the control would take the base type's theme style instead of
            // one keyed by AngleTextBox.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(AngleTextBox), new FrameworkPropertyMetadata(typeof(AngleTextBox)));
        }


        private string prev { get; set; } = "";
        private string text { get; set; } = "";
    }
}
