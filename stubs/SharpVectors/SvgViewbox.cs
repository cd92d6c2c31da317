// Stand-in for the SharpVectors SvgViewbox control (not served by any registry here): it draws the
// SVG file named by Source with the Svg package and shows the result as its image.
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using Svg;

[assembly: XmlnsDefinition("http://sharpvectors.codeplex.com/svgc/", "SharpVectors.Converters")]

namespace SharpVectors.Converters
{
    public class SvgViewbox : Viewbox
    {
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(Uri), typeof(SvgViewbox),
                new PropertyMetadata(null, (d, e) => ((SvgViewbox)d).Child = Draw((Uri)e.NewValue)));

        public Uri Source
        {
            get { return (Uri)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Renders the file 512 pixels wide, keeping its aspect ratio; a null Uri gives no image.
        /// </summary>
        internal static Image Draw(Uri source)
        {
            if (source == null) return null;
            string file = source.IsAbsoluteUri ? source.LocalPath : source.OriginalString;
            using (var bitmap = SvgDocument.Open(file).Draw(512, 0))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                return new Image { Source = BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad) };
            }
        }
    }
}
