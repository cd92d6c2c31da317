/*
 * Attached string property for XAML that sets a SharpVectors SvgViewbox's Source from plain text.
 * The text is converted to a Uri when the property changes.
 */
using System;
using System.Windows;
using SharpVectors.Converters;

namespace Beldevex.Designer.MediaExplorer
{
    public class SvgViewboxAttachedProperties : DependencyObject
    {
        public static readonly DependencyProperty SourceProperty =
           DependencyProperty.RegisterAttached("Source", typeof(string), typeof(SvgViewboxAttachedProperties),
               new PropertyMetadata(null, OnSourceChanged));

        public static string GetSource(DependencyObject obj)
        {
            return (string)obj.GetValue(SourceProperty);
        }

        public static void SetSource(DependencyObject obj, string value)
        {
            obj.SetValue(SourceProperty, value);
        }

        /// <summary>
        /// Null or whitespace clears Source. Other text goes through new Uri(v), which needs an
        /// absolute URI; a relative string throws, and the empty catch swallows that, so the
        /// previous Source stays. On element types other than SvgViewbox the value is stored but
        /// has no effect.
        /// </summary>
        private static void OnSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                var svgViewBox = obj as SvgViewbox;
                if (svgViewBox != null)
                {
                    var v = (string)e.NewValue;
                    if (!string.IsNullOrWhiteSpace(v))
                        svgViewBox.Source = new Uri(v);
                    else
                        svgViewBox.Source = null;
                }
            }
            catch { }
        }
    }
}
