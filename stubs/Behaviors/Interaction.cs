// Stand-in for the Interaction class of Microsoft.Xaml.Behaviors.Wpf (not served by any registry
// here): the attached Behaviors collection attaches each behavior added to it to its element.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]

namespace Microsoft.Xaml.Behaviors
{
    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection((UIElement)obj);
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }

    /// <summary>
    /// The stub's collection holds only MouseDragElementBehavior items, whereas the library's
    /// BehaviorCollection takes any Behavior.
    /// </summary>
    public class BehaviorCollection : Collection<MouseDragElementBehavior>
    {
        private readonly UIElement element;

        internal BehaviorCollection(UIElement element)
        {
            this.element = element;
        }

        protected override void InsertItem(int index, MouseDragElementBehavior item)
        {
            base.InsertItem(index, item);
            item.Attach(element);
        }
    }
}
