/*
 * Searches a WPF visual tree depth-first, in child order, for the first element of type T,
 * optionally also requiring its FrameworkElement.Name to equal childName.
 */
using System.Windows;
using System.Windows.Media;

namespace Beldevex.Designer.MediaExplorer.Utils
{
    public class FindChildMethod
    {
        /// <summary>
        /// Returns null for a null parent or when nothing matches. With a null or empty childName
        /// the first T reached wins, so for Grid &gt; Border &gt; TextBox,
        /// FindChild&lt;TextBox&gt;(grid, null) recurses through the Border and returns the
        /// TextBox.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName)
where T : DependencyObject
        {
            if (parent == null) return null;

            T foundChild = null;
            var childrenCount = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var childType = child as T;

                if (childType == null)
                {
                    // Elements that are not T are searched deeper, and so is a T whose name does
                    // not match.
                    foundChild = FindChild<T>(child, childName);
                    if (foundChild != null) break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    // A T that is not a FrameworkElement has no Name to match, so only its
                    // descendants can be found.
                    if (child is FrameworkElement frameworkElement && frameworkElement.Name == childName)
                    {
                        foundChild = (T)child;
                        break;
                    }
                    foundChild = FindChild<T>(child, childName);
                    if (foundChild != null) break;
                }
                else
                {
                    foundChild = (T)child;
                    break;
                }
            }
            return foundChild;
        }
    }
}
