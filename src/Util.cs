using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Beldevex.Designer.MediaExplorer
{
    public static class Util
    {
        /// <summary>
        /// saves the content of the specified window directly to a specified file. 
        /// </summary>
        /// <param name="window">window</param>
        /// <param name="dpi">dpi of the screen in wich I want to save. Useful for 4K screens</param>
        /// <param name="filename"> full filename of the file to be created</param>
        public static void SaveWindow(Window window, int dpi, string filename)
        {
            // Pixel size comes from the window's declared Width and Height, not its actual size.
            // At a dpi other than 96 the content is scaled by dpi/96. For example, at 192 dpi a
            // 400-pixel-wide bitmap holds 200 units of the window.
            RenderTargetBitmap rtb = new RenderTargetBitmap((int)window.Width, (int)window.Height, dpi, dpi, System.Windows.Media.PixelFormats.Pbgra32);
            rtb.Render(window);
            SaveRTBAsPNG(rtb, filename);
        }

        /// <summary>
        /// saves the content of the  canvas directly to a specified file. 
        /// </summary>
        /// <param name="canvas">the canvas to render, in a 128x128 area</param>
        /// <param name="dpi">dpi of the screen in wich I want to save. Useful for 4K screens</param>
        /// <param name="filename"> full filename of the file to be created</param>
        public static void SaveCanvas(Canvas canvas, int dpi, string filename)
        {
            System.Windows.Size size = new System.Windows.Size(128, 128);
            // Measure only, with no Arrange, so the canvas keeps its current layout. The bitmap is
            // always 128x128 pixels whatever the canvas size.
            canvas.Measure(size);
            
            RenderTargetBitmap rtb = new RenderTargetBitmap(128, 128,  dpi, dpi, System.Windows.Media.PixelFormats.Pbgra32);
            rtb.Render(canvas);
            SaveRTBAsPNG(rtb, filename);
        }

        /// <summary>
        /// subroutine that saves the content of an RenderTargetBitmap  directly to a specified file. 
        /// </summary>
        /// <param name="bmp">the rendered bitmap</param>
        /// <param name="filename"> full filename of the file to be created</param>
        public static void SaveRTBAsPNG(RenderTargetBitmap bmp, string filename)
        {
            PngBitmapEncoder enc = new PngBitmapEncoder();
            enc.Frames.Add(BitmapFrame.Create(bmp));
            // File.Create overwrites any existing file at this path.
            using (Stream stm = File.Create(filename))
            {
                enc.Save(stm);
            }
        }





        /// <summary>
        /// Saves the content of the element into a png file. If the element is wider than size, the image is reduced to a size x size square.
        /// </summary>
        /// <param name="myCanvas">the source element</param>
        /// <param name="fileName">the destination file</param>
        /// <param name="size">by default 96. If smaller than the element width the image size is reduced</param>
        public static void SaveCanvas2(FrameworkElement myCanvas, string fileName, int size = 96)
        {
            var pngEncoder = new PngBitmapEncoder();
            // The bitmap is always 96 dpi, so one pixel equals one layout unit of the element's
            // declared Width and Height.
            RenderTargetBitmap screenCapture = new RenderTargetBitmap((int)myCanvas.Width, (int)myCanvas.Height, 96d, 96d, System.Windows.Media.PixelFormats.Pbgra32);

            // Drawing the element through a VisualBrush at its descendant bounds captures it at
            // its own origin, independent of where it sits inside its parent.
            System.Windows.Rect bounds = System.Windows.Media.VisualTreeHelper.GetDescendantBounds(myCanvas);
            var dv = new System.Windows.Media.DrawingVisual();

            using (var dc = dv.RenderOpen())
            {
                var vb = new System.Windows.Media.VisualBrush(myCanvas);
                dc.DrawRectangle(vb, null, new System.Windows.Rect(bounds.Location, bounds.Size));
            }
            screenCapture.Render(dv);
            var pngFrame = BitmapFrame.Create(screenCapture);
            pngEncoder.Frames.Add(pngFrame);
            using (var fs = File.Create(fileName))
            {
                pngEncoder.Save(fs);
                fs.Dispose();
                fs.Close();
            }

            // Resizing happens only when size is smaller than the width. The result is a size x
            // size square, so a non-square element is stretched. For example, 200x100 becomes
            // 96x96.
            if (size < (int)myCanvas.Width)
            {
                string filemp = Path.GetTempFileName();
                ResizeImage(fileName, filemp, size, size);
                File.Replace(fileName, filemp, fileName.Replace(Path.GetExtension(fileName), ".bck"));
                File.Move(fileName.Replace(Path.GetExtension(fileName), ".bck"), fileName);
                // File.Replace left the full-size image in the temp file.
                File.Delete(filemp);
            }


        }

        /// <summary>
        /// The image is stretched to exactly newWidth x newHeight with no aspect correction. The
        /// input file stays open until the source image is disposed, so outputPath must differ from
        /// inputPath.
        /// </summary>
        public static void ResizeImage(string inputPath, string outputPath, int newWidth, int newHeight)
        {
            using (var image = System.Drawing.Image.FromFile(inputPath))
            {
                using (var resizedImage = new Bitmap(newWidth, newHeight))
                {
                    using (var graphics = Graphics.FromImage(resizedImage))
                    {
                        graphics.SmoothingMode = SmoothingMode.AntiAlias;
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        graphics.DrawImage(image, 0, 0, newWidth, newHeight);


                        resizedImage.Save(outputPath, System.Drawing.Imaging.ImageFormat.Png);
                    }
                }
            }
        }

    }

}
