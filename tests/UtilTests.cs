/*
 * Checks that Util.ResizeImage writes exactly the requested size: a 40 by 20 PNG becomes 16 by 24.
 * The output is therefore stretched to the given width and height rather than keeping the source's
 * aspect ratio.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace Beldevex.Designer.MediaExplorer.Tests
{
    public class UtilTests
    {
        [Fact]
        public void ResizeImageWritesTheAskedSize()
        {
            using (var temp = new TempFolder())
            {
                string input = Path.Combine(temp.Path, "in.png");
                string output = Path.Combine(temp.Path, "out.png");
                using (var bitmap = new Bitmap(40, 20)) bitmap.Save(input, ImageFormat.Png);

                Util.ResizeImage(input, output, 16, 24);

                using (var resized = Image.FromFile(output))
                    Assert.Equal(new Size(16, 24), resized.Size);
            }
        }
    }
}
