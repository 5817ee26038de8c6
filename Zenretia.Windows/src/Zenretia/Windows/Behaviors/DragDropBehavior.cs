using System.Windows;
using Microsoft.Xaml.Behaviors;
using Zenretia.Interface;

namespace Zenretia.Windows.Behaviors
{
    public class DragDropBehavior : Behavior<UIElement>
    {
        public static readonly DependencyProperty HandlerProperty =
            DependencyProperty.Register(
                "Handler", typeof(IDragDropHandler), typeof(DragDropBehavior));

        public IDragDropHandler? Handler
        {
            get { return (IDragDropHandler?)GetValue(HandlerProperty); }
            set { SetValue(HandlerProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            if (AssociatedObject != null)
            {
                AssociatedObject.DragEnter += OnEnter;
                AssociatedObject.DragLeave += OnLeave;
                AssociatedObject.DragOver += OnOver;
                AssociatedObject.Drop += OnDrop;
            }
        }

        protected override void OnDetaching()
        {
            AssociatedObject.DragOver -= OnOver;
            base.OnDetaching();
            if (AssociatedObject != null)
            {
                AssociatedObject.DragEnter -= OnEnter;
                AssociatedObject.DragLeave -= OnLeave;
                AssociatedObject.Drop -= OnDrop;
            }
        }
        
        private void OnOver(object sender, DragEventArgs e)
        {
            IDragDropHandler? handler = Handler;
            if (handler == null)
            {
                return;
            }
            handler.DragOver(sender, e);
        }
        
        private void OnEnter(object sender, DragEventArgs e)
        {
            IDragDropHandler? handler = Handler;
            if (handler == null)
            {
                return;
            }
            handler.DragEnter(sender, e);
        }

        private void OnLeave(object sender, DragEventArgs e)
        {
            IDragDropHandler? handler = Handler;
            if (handler == null)
            {
                return;
            }
            handler.DragLeave(sender, e);
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            IDragDropHandler? handler = Handler;
            if (handler == null)
            {
                return;
            }
            handler.Drop(sender, e);
        }
    }
}
