// Stand-in for the Bars library's XAML namespace: maps its schema address to the controls.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/bars", "ActiproSoftware.Windows.Controls.Bars")]
