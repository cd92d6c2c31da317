/*
 * Feeds one-row bitmaps to PictureAnalysis.GetMostUsedColor and reads its results from static
 * properties: the top colour, its count, and the counts of the most used colours from highest
 * down. Transparent pixels, near-white pixels and pixels close to a colour already counted are
 * expected to be skipped. An image with nothing countable leaves Color.Empty and a count of 0.
 */
using System.Drawing;
using Xunit;

namespace Beldevex.Designer.MediaExplorer.Tests
{
    public class PictureAnalysisTests
    {
        /// <summary>
        /// Builds a bitmap one pixel high, with one pixel per given colour from left to right.
        /// </summary>
        private static Bitmap Row(params Color[] pixels)
        {
            var bitmap = new Bitmap(pixels.Length, 1);
            for (int x = 0; x < pixels.Length; x++) bitmap.SetPixel(x, 0, pixels[x]);
            return bitmap;
        }

        [Fact]
        public void FindsTheMostUsedColorAndItsCount()
        {
            Color blue = Color.FromArgb(0, 0, 255);
            using (var bitmap = Row(Color.FromArgb(255, 0, 0), blue, blue, blue))
                PictureAnalysis.GetMostUsedColor(bitmap);

            Assert.Equal(blue.ToArgb(), PictureAnalysis.MostUsedColor.ToArgb());
            Assert.Equal(3, PictureAnalysis.MostUsedColorIncidence);
            Assert.Equal(new[] { 3, 1 }, PictureAnalysis.TenMostUsedColorIncidences);
        }

        [Fact]
        public void SkipsTransparentNearWhiteAndSimilarPixels()
        {
            Color red = Color.FromArgb(255, 0, 0);
            // Only the two pure reds should count: (205,0,50) is close to red, the blue has alpha
            // 128 and (245,250,241) is near white.
            using (var bitmap = Row(red, Color.FromArgb(205, 0, 50), Color.FromArgb(128, 0, 0, 255), Color.FromArgb(245, 250, 241), red))
                PictureAnalysis.GetMostUsedColor(bitmap);

            Assert.Equal(red.ToArgb(), PictureAnalysis.MostUsedColor.ToArgb());
            Assert.Equal(2, PictureAnalysis.MostUsedColorIncidence);
            Assert.Single(PictureAnalysis.TenMostUsedColors);

            using (var white = Row(Color.White, Color.FromArgb(241, 241, 241)))
                PictureAnalysis.GetMostUsedColor(white);

            Assert.Equal(Color.Empty, PictureAnalysis.MostUsedColor);
            Assert.Equal(0, PictureAnalysis.MostUsedColorIncidence);
        }
    }
}
