// Stand-in for the Ribbon library's CheckableCommandParameter: the parameter a ribbon control hands its command.
namespace ActiproSoftware.Windows.Controls.Ribbon.Input;

public class CheckableCommandParameter
{
}
