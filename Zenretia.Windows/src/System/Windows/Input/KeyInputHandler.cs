namespace System.Windows.Input;

public class KeyInputHandler : KeyInputHandlerBase
{
    public event EventHandler<KeyEventArgs> KeyDown;
    public event EventHandler<KeyEventArgs> KeyUp;
    public event EventHandler<KeyEventArgs> PreviewKeyDown;
    public event EventHandler<KeyEventArgs> PreviewKeyUp;

    protected override void OnKeyDown(object sender, KeyEventArgs e)
    {
        if (KeyDown == null) { return; }
        KeyDown(sender, e);
    }

    protected override void OnKeyUp(object sender, KeyEventArgs e)
    {
        if (KeyUp == null) { return; }
        KeyUp(sender, e);
    }

    protected override void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (PreviewKeyDown == null) { return; }
        PreviewKeyDown(sender, e);
    }
    protected override void OnPreviewKeyUp(object sender, KeyEventArgs e)
    {
        if (PreviewKeyUp == null) { return; }
        PreviewKeyUp(sender, e);
    }
}
