using ActiproSoftware.Windows.Controls.Docking;
using System.Linq;
using System.Reflection;
using Microsoft.Xaml.Behaviors;
using Zenretia.Interface;

namespace Zenretia.Windows.Behaviors
{
    public class DockSiteBehavior : Behavior<DockSite>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.WindowsClosing += OnWindowsClosing;
            AssociatedObject.WindowsClosed += OnWindowsClosed;

        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.WindowsClosing -= OnWindowsClosing;
            AssociatedObject.WindowsClosed -= OnWindowsClosed;
        }

        private void OnWindowsClosing(object? sender, DockingWindowsEventArgs e)
        {
            DockingWindow? window = e.DockingWindows.FirstOrDefault();
            object? content = window?.Content;
            if (content is null) return;

            PropertyInfo? property = content.GetType().GetProperty("document");
            var doc = property?.GetValue(content) as IDocument;
            if (doc is null) return;
            e.Cancel = doc.DocumentClosing();
        }

        private void OnWindowsClosed(object? sender, DockingWindowsEventArgs e)
        {
            DockingWindow? window = e.DockingWindows.FirstOrDefault();
            object? content = window?.Content;
            if (content is null) return;

            PropertyInfo? isAddedProperty = content.GetType().GetProperty("isAdded");
            if ((isAddedProperty != null) && isAddedProperty.CanWrite && (isAddedProperty.PropertyType == typeof(bool)))
            {
                isAddedProperty.SetValue(content, false);
            }
            PropertyInfo? property = content.GetType().GetProperty("document");
            var doc = property?.GetValue(content) as IDocument;
            doc?.DocumentClosed();
        }
    }
}
