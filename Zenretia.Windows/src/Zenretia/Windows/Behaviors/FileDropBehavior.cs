using System.Windows;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace Zenretia.Windows.Behaviors;

public class FileDropBehavior : Behavior<FrameworkElement>
{
    public static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register(
            "Command", typeof(ICommand), typeof(FileDropBehavior));

    public ICommand? Command
    {
        get { return (ICommand?)GetValue(CommandProperty); }
        set { SetValue(CommandProperty, value); }
    }
    
    public static readonly DependencyProperty EffectsProperty =
        DependencyProperty.Register(
            "Effects", typeof(DragDropEffects), typeof(FileDropBehavior), 
            new PropertyMetadata(DragDropEffects.Copy));

    public DragDropEffects Effects
    {
        get { return (DragDropEffects)GetValue(EffectsProperty); }
        set { SetValue(EffectsProperty, value); }
    }
    
    protected override void OnAttached()
    {
        base.OnAttached();
        if (AssociatedObject != null)
        {
            AssociatedObject.DragOver += OnOver;
            AssociatedObject.Drop += OnDrop;
        }
    }
    
    protected override void OnDetaching()
    {
        base.OnDetaching();
        if (AssociatedObject != null)
        {
            AssociatedObject.DragOver -= OnOver;
            AssociatedObject.Drop -= OnDrop;
        }
    }
    
    private void OnOver(object sender, DragEventArgs e)
    {
        if (Command == null)
        {
            return;
        }

        if (e.Data.GetDataPresent(DataFormats.FileDrop))
        {
            e.Effects = Effects;
        }
    }

    private void OnDrop(object sender, DragEventArgs e)
    {
        if (Command == null)
        {
            return;
        }

        if (e.Data.GetDataPresent(DataFormats.FileDrop))
        {
            string[] data = (string[])e.Data.GetData(DataFormats.FileDrop);
            if (Command.CanExecute(data))
            {
                Command.Execute(data);
            }
        }
    }
}
