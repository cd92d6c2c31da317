/*
 * Describes one icon for XML serialization. From the stored folder and file name it derives a full
 * path, a displayable raster path and a loaded bitmap for WPF binding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;

namespace Beldevex.Designer.MediaExplorer
{
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class Icon
    {
        [XmlIgnore]
        public int ID { get; set; }
        [XmlIgnore]
        public bool Play { get; set; } = false;
        public string Name { get; set; }
        public string ShortName { get; set; }
        public string Overlay { get; set; }
        public string Color { get; set; }

        public string FolderPath { get; set; }
        public string Folder { get; set; }

        /// <summary>
        /// The serializer skips this property because it is read-only. FolderPath and Name must
        /// both be set, or Path.Combine throws.
        /// </summary>
        public string Path => System.IO.Path.Combine(FolderPath, Name);
        /// <summary>
        /// Maps the file to a raster sibling: "star.png.kme" becomes "star.png" and "star.svg"
        /// becomes "star.png". Replace acts on the whole path string, not only the extension.
        /// </summary>
        [XmlIgnore]
        public string PngPath =>
            System.IO.Path.GetExtension(Path) == ".kme" ? Path.Replace(".kme", "") 
            : System.IO.Path.GetExtension(Path) == ".svg" ? Path.Replace(".svg", ".png") 
            : Path;

        public string Tags { get; set; }
        public bool Favourit { get; set; } = false;
        public List<words> Synonyms { get; set; }
        /// <summary>
        /// Each read builds a new bitmap. OnLoad reads the file fully at EndInit so it is not held
        /// open, and on any failure UnsetValue lets the binding fall back.
        /// </summary>
        [XmlIgnore]
        public object ImageSource
        {
            get
            {
                var image = new BitmapImage();
                try
                {
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                    image.UriSource = new System.Uri(PngPath, UriKind.RelativeOrAbsolute);
                    image.EndInit();
                }
                catch
                {
                    return DependencyProperty.UnsetValue;
                }
                return image;

            }
        }
        [XmlIgnore]
        public bool IsKme => File.Exists(Path + ".kme");
    }
}
