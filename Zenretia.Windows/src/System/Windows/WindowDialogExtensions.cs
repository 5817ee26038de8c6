namespace System.Windows;

public static class WindowDialogExtensions
{
    public static bool? ShowDialog(this Window dialog, Window owner)
    {
        if (owner != null)
        {
            dialog.Owner = owner;

            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        return dialog.ShowDialog();
    }
}
