/*
 * Round-trips pure red and (51,102,153) through RgbToHls and HlsToRgb: hue in degrees and the
 * fractions must match to six decimals, and the integer channels must come back exactly.
 */
using Xunit;

namespace Beldevex.Designer.MediaExplorer.Tests
{
    public class ColorExtensionsTests
    {
        [Theory]
        [InlineData(255, 0, 0, 0, 0.5, 1)]
        [InlineData(51, 102, 153, 210, 0.4, 0.5)]
        public void RgbToHlsAndBack(int r, int g, int b, double hue, double lightness, double saturation)
        {
            ColorExtensions.RgbToHls(r, g, b, out double h, out double l, out double s);
            Assert.Equal(hue, h, 6);
            Assert.Equal(lightness, l, 6);
            Assert.Equal(saturation, s, 6);

            ColorExtensions.HlsToRgb(h, l, s, out int red, out int green, out int blue);
            Assert.Equal(new[] { r, g, b }, new[] { red, green, blue });
        }
    }
}
