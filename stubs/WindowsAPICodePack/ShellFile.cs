// Stand-in for ShellFile of the Windows API Code Pack (not served by any registry here): instead
// of asking the Windows shell, the thumbnail is the image file itself, decoded by WPF.
using System;
using System.Windows.Media.Imaging;

namespace Microsoft.WindowsAPICodePack.Shell
{
    public class ShellFile
    {
        private ShellFile(string path)
        {
            Thumbnail = new ShellThumbnail { BitmapSource = BitmapFrame.Create(new Uri(path), BitmapCreateOptions.None, BitmapCacheOption.OnLoad) };
        }

        public ShellThumbnail Thumbnail { get; }

        public static ShellFile FromFilePath(string path)
        {
            return new ShellFile(path);
        }
    }

    public class ShellThumbnail
    {
        public BitmapSource BitmapSource { get; internal set; }
    }
}
