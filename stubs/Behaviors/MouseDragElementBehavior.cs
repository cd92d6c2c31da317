// Stand-in for MouseDragElementBehavior of Microsoft.Xaml.Behaviors.Wpf (not served by any
// registry here): a left-button drag moves the element through a TranslateTransform.
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Microsoft.Xaml.Behaviors
{
    public class MouseDragElementBehavior : Freezable
    {
        private UIElement element;
        private Point start;

        public event MouseEventHandler DragBegun;
        public event MouseEventHandler DragFinished;

        internal void Attach(UIElement associatedObject)
        {
            element = associatedObject;
            element.MouseLeftButtonDown += OnMouseLeftButtonDown;
            element.MouseMove += OnMouseMove;
            element.MouseLeftButtonUp += OnMouseLeftButtonUp;
        }

        private UIElement Parent => VisualTreeHelper.GetParent(element) as UIElement ?? element;

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            start = e.GetPosition(Parent);
            element.CaptureMouse();
            DragBegun?.Invoke(this, e);
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!element.IsMouseCaptured) return;
            Vector offset = e.GetPosition(Parent) - start;
            // Each move sets a new TranslateTransform measured from the press point, replacing
            // RenderTransform. The library's behavior keeps the element's existing transform and
            // also raises a Dragging event.
            element.RenderTransform = new TranslateTransform(offset.X, offset.Y);
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!element.IsMouseCaptured) return;
            element.ReleaseMouseCapture();
            DragFinished?.Invoke(this, e);
        }

        protected override Freezable CreateInstanceCore()
        {
            return new MouseDragElementBehavior();
        }
    }
}
