/*
 * A contract for an object that exposes a settable IContext as its content, which may be null.
 */
namespace Zenretia.Interface;

public interface IDialogContext
{
    IContext? Content { get; set; }
}
