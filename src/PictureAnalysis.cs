using System.Drawing;
using System.Collections.Generic;
using System.Linq;

namespace Beldevex.Designer.MediaExplorer
{
    /// <summary>
    /// Results live in static properties and every call overwrites them, so only the last analysed
    /// bitmap's results are kept.
    /// </summary>
    public static class PictureAnalysis
    {
        public static List<Color> TenMostUsedColors { get; private set; }
        public static List<int> TenMostUsedColorIncidences { get; private set; }
        public static Color MostUsedColor { get; private set; }

        public static int MostUsedColorIncidence { get; private set; }

        private static int pixelColor;
        private static Dictionary<int, int> dctColorIncidence;

        public static void GetMostUsedColor(Bitmap theBitMap)
        {
            TenMostUsedColors = new List<Color>();
            TenMostUsedColorIncidences = new List<int>();
            MostUsedColor = Color.Empty;
            MostUsedColorIncidence = 0;
            dctColorIncidence = new Dictionary<int, int>();

            // row walks the width (x) and col the height (y), matching GetPixel(x, y).
            for (int row = 0; row < theBitMap.Size.Width; row++)
                for (int col = 0; col < theBitMap.Size.Height; col++)
                {
                    pixelColor = theBitMap.GetPixel(row, col).ToArgb();

                    //pimped it that this method ignores alpha channel colors ;) added a bit of problems - but okay
                    if (theBitMap.GetPixel(row,col).A < 255)
                    {
                        continue;
                    }

                    // Near-white pixels are skipped, meaning all three channels are above 240.
                    if (theBitMap.GetPixel(row, col).R > 240 & theBitMap.GetPixel(row, col).G > 240 & theBitMap.GetPixel(row, col).B > 240)
                    {
                        continue;
                    }
                    //Dirty little hack ignores similar colors +/- 100
                    if (dctColorIncidence.Any(a=> a.Key != pixelColor &&
                    System.Math.Abs(Color.FromArgb(a.Key).R - theBitMap.GetPixel(row,col).R) +
                    System.Math.Abs(Color.FromArgb(a.Key).G - theBitMap.GetPixel(row,col).G) +
                    System.Math.Abs(Color.FromArgb(a.Key).B - theBitMap.GetPixel(row,col).B) <= 100))
                    {
                        // A pixel is not counted if its summed R, G and B distance to any other
                        // stored colour is 100 or less. For example, (10,20,30) against (60,20,30)
                        // is 50, so it is skipped. A repeat of a stored colour is counted below.
                        continue;
                    }

                    if (dctColorIncidence.Keys.Contains(pixelColor))
                    {
                        dctColorIncidence[pixelColor]++;
                    }
                    else
                    {
                        dctColorIncidence.Add(pixelColor, 1);
                    }
                }

            var sortedDictionary = dctColorIncidence.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, x => x.Value);

            foreach(var color in sortedDictionary.Take(10))
            {
                TenMostUsedColors.Add(Color.FromArgb(color.Key));
                TenMostUsedColorIncidences.Add(color.Value);
            }

            // For an empty, fully transparent or all-white bitmap, the lists stay empty,
            // MostUsedColor stays Color.Empty and the incidence stays 0.
            if (sortedDictionary.Count > 0)
            {
                MostUsedColor = Color.FromArgb(sortedDictionary.First().Key);
                MostUsedColorIncidence = sortedDictionary.First().Value;
            }
        }
    }
}
