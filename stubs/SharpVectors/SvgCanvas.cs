// Stand-in for the SharpVectors SvgCanvas control (not served by any registry here): it draws the
// SVG file named by Source with the Svg package and holds the result as its only child.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SharpVectors.Converters
{
    public class SvgCanvas : Canvas
    {
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(Uri), typeof(SvgCanvas),
                new PropertyMetadata(null, (d, e) => ((SvgCanvas)d).OnSourceChanged((Uri)e.NewValue)));

        public Uri Source
        {
            get { return (Uri)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        private void OnSourceChanged(Uri source)
        {
            Children.Clear();
            Image image = SvgViewbox.Draw(source);
            if (image == null) return;
            image.Width = Width;
            image.Height = Height;
            image.Stretch = Stretch.Uniform;
            Children.Add(image);
        }
    }
}
