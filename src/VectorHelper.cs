/*
 * Converts an SVG file to a PNG. SvgToPng loads the file into a SharpVectors SvgCanvas of the
 * requested size, and SaveCanvas2 renders any element into a 96 DPI Pbgra32 bitmap and writes it
 * with WPF's PNG encoder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Beldevex.Designer.MediaExplorer
{
    public static class VectorHelper
    {
        /// <summary>
        /// Returns true whenever no exception occurs; errors surface as exceptions, not as false.
        /// </summary>
        public static bool SvgToPng(string SourceFile, string DestinationFile, int ObjectWidth, int ObjectHeight) 
        {
            SharpVectors.Converters.SvgCanvas mySvgCanvas = new SharpVectors.Converters.SvgCanvas
                {
                    Width = ObjectWidth,
                    Height = ObjectHeight,
                    Source = new Uri(SourceFile, UriKind.RelativeOrAbsolute)
                };

           SaveCanvas2(mySvgCanvas, DestinationFile);

            return true;
        }

        public static void SaveCanvas2(FrameworkElement myCanvas, string fileName)
        {
            // Create a render bitmap and push the surface to it
            PngBitmapEncoder pngImage = new PngBitmapEncoder();



            // The element needs explicit Width and Height, which are truncated to whole pixels, so
            // 100.7 gives 100.
            RenderTargetBitmap renderBitmap =
                new RenderTargetBitmap(
                    (int)myCanvas.Width,
                    (int)myCanvas.Height,
                    96d,
                    96d,
                    System.Windows.Media.PixelFormats.Pbgra32);

            // Drawing the brush at the descendant bounds keeps content at its own offset; anything
            // outside the bitmap's width and height is cut off.
            Rect bounds = VisualTreeHelper.GetDescendantBounds(myCanvas);
            DrawingVisual dv = new DrawingVisual();
            using (DrawingContext dc = dv.RenderOpen())
            {

                VisualBrush visualBrush = new VisualBrush(myCanvas);
                dc.DrawRectangle(visualBrush, null, new Rect(bounds.Location, bounds.Size));
            }
            renderBitmap.Render(dv);

            BitmapFrame printing_frame = BitmapFrame.Create(renderBitmap);
            pngImage.Frames.Add(printing_frame);

           
            // File.Create replaces any existing file with the same name.
            using (FileStream fstream = File.Create(fileName))

                pngImage.Save(fstream);

        }
    }

}
