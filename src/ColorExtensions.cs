/*
 * Converts colours between 0–255 RGB and HLS in both directions, with no shared state: RgbToHls
 * takes lightness, saturation and hue from the largest and smallest normalised channel, and
 * HlsToRgb rebuilds each channel by sampling QqhToRgb's hue ramp at the hue shifted by +120, 0 and
 * −120 degrees.
 */
using System;

namespace Beldevex.Designer.MediaExplorer
{
    /// <summary>
    /// Conversions between RGB (0–255) and HLS, with hue in degrees (0–360) and lightness and
    /// saturation as fractions (0–1), the model of System.Drawing.Color's GetHue, GetBrightness and
    /// GetSaturation.
    /// </summary>
    public static class ColorExtensions
    {
        public static void RgbToHls(int r, int g, int b, out double h, out double l, out double s)
        {
            double red = r / 255.0, green = g / 255.0, blue = b / 255.0;
            double max = Math.Max(red, Math.Max(green, blue));
            double min = Math.Min(red, Math.Min(green, blue));
            double delta = max - min;

            l = (max + min) / 2;
            // Equal channels mean a grey, so hue and saturation both come out as 0.
            if (delta == 0)
            {
                h = 0;
                s = 0;
                return;
            }

            // For (51,102,153) the channels are 0.2, 0.4 and 0.6, so l = 0.4 and s = 0.4 / 0.8 =
            // 0.5.
            s = l <= 0.5 ? delta / (max + min) : delta / (2 - max - min);

            // In that example blue is largest, so h = (4 + (0.2 − 0.4) / 0.4) × 60 = 210.
            if (red == max) h = (green - blue) / delta;
            else if (green == max) h = 2 + (blue - red) / delta;
            else h = 4 + (red - green) / delta;
            h *= 60;
            if (h < 0) h += 360;
        }

        public static void HlsToRgb(double h, double l, double s, out int r, out int g, out int b)
        {
            // p2 and p1 are the ramp's top and bottom levels. For h 210, l 0.4 and s 0.5 they are
            // 0.6 and 0.2, and the ramp gives r at 330 → 0.2 → 51, g at 210 → 0.4 → 102 and b at
            // 90 → 0.6 → 153.
            double p2 = l <= 0.5 ? l * (1 + s) : l + s - l * s;
            double p1 = 2 * l - p2;

            if (s == 0)
            {
                r = g = b = (int)Math.Round(l * 255);
                return;
            }

            r = (int)Math.Round(QqhToRgb(p1, p2, h + 120) * 255);
            g = (int)Math.Round(QqhToRgb(p1, p2, h) * 255);
            b = (int)Math.Round(QqhToRgb(p1, p2, h - 120) * 255);
        }

        private static double QqhToRgb(double q1, double q2, double hue)
        {
            if (hue > 360) hue -= 360;
            else if (hue < 0) hue += 360;

            if (hue < 60) return q1 + (q2 - q1) * hue / 60;
            if (hue < 180) return q2;
            if (hue < 240) return q1 + (q2 - q1) * (240 - hue) / 60;
            return q1;
        }
    }
}
