namespace System.Windows.Input;

public class KeyInputHandlerBase : Zenretia.Interface.IKeyInputHandler
{
    public void HandleKeyDown(object sender, KeyEventArgs e)
    {
        if (!e.Handled)
        {
            OnKeyDown(sender, e);
        }
    }
    protected virtual void OnKeyDown(object sender, KeyEventArgs e) { }
    public void HandleKeyUp(object sender, KeyEventArgs e)
    {
        if (!e.Handled)
        {
            OnKeyUp(sender, e);
        }
    }
    protected virtual void OnKeyUp(object sender, KeyEventArgs e) { }
    public void HandlePreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (!e.Handled)
        {
            OnPreviewKeyDown(sender, e);
        }
    }
    protected virtual void OnPreviewKeyDown(object sender, KeyEventArgs e) { }
    public void HandlePreviewKeyUp(object sender, KeyEventArgs e)
    {
        if (!e.Handled)
        {
            OnPreviewKeyUp(sender, e);
        }
    }
    protected virtual void OnPreviewKeyUp(object sender, KeyEventArgs e) { }
}
