/*
 * Holds the editable state of one placed icon (position, size, colors, border, shadow, flips,
 * rotation, shape and export size) and raises PropertyChanged so WPF bindings follow each edit.
 * Width and Height have no storage and mirror Size, so the Size setter announces them too. Setting
 * ShapeType rewrites Padding, CornerRadius and some colors through their own setters, so values
 * set before it can be overwritten. Most setters notify on every assignment, but Margin, Padding
 * and the shadow properties notify only when the value actually changes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace Beldevex.Designer.MediaExplorer
{
    [System.Serializable]
    public class IconProperties : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name, or for the calling member's name when none is
        /// passed.
        /// </summary>
        void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Recomputed from Name on each read. No notification is raised for it when Name changes.
        /// </summary>
        public string ShortName => Path.GetFileNameWithoutExtension(Name);
        private Uri tempFile;
        /// <summary>
        /// The brush fields start null. ShapeType fills BackgroundColor and BorderColor with
        /// defaults only while they are still null.
        /// </summary>
        private SolidColorBrush color;
        private SolidColorBrush borderColor;
        private SolidColorBrush backgroundColor;
        private string folder;
        private string originalFile;
        private string name;
        private double left = 0;
        private double top = 0;
        private bool isActive = false;
        private bool isFlipedHorizontal = false;
        private bool isFlipedVertical = false;
        private Thickness margin = new Thickness(0);
        private Thickness padding = new Thickness(0);
        private double shadowBlur = 15;
        private double shadowOpacity = 1;
        private double shadowDepth = 5;
        private double shadowDirection = 300;
        private SolidColorBrush shadowColor = Brushes.Black;
        private ShapeType shapeType = ShapeType.None;
        private bool asShadow = false;
        private decimal rotationDegree = 0;
        private CornerRadius cornerRadius = new CornerRadius(0);
        private int borderSize = 0;
        private double borderOpacity = 100;
        private Thickness borderThickness = new Thickness(0);
        /// <summary>
        /// Width and Height both return this value, so the icon's box is always square. The default
        /// is 500.
        /// </summary>
        private double size = 500;
        private double renderTransform = 0.5;
        /// <summary>
        /// A plain auto-property holding the default export size of 96. Writing it directly skips
        /// the notification that ExportSize raises.
        /// </summary>
        public double exportSize
        {
            get; set;
        } = (double)96;
        public double ExportSize
        {
            get => exportSize;
            set
            {
                exportSize = value;
                NotifyPropertyChanged("ExportSize");
            }
        }
        /// <summary>
        /// Stored and announced as given with no range check; it starts at 0.5.
        /// </summary>
        public double RenderTransform
        {
            get => renderTransform;
            set
            {
                renderTransform = value;
                NotifyPropertyChanged("RenderTransform");
            }
        }
        public bool IsActive
        {
            get => isActive;
            set
            {
                isActive = value;
                NotifyPropertyChanged("IsActive");
            }
        }

        /// <summary>
        /// Left and Top are stored as given. Changing Size does not move them; it only re-announces
        /// them.
        /// </summary>
        public double Left
        {
            get => left;
            set
            {
                left = value;
                NotifyPropertyChanged("Left");
            }
        }

        public double Top
        {
            get => top;
            set
            {
                top = value;
                NotifyPropertyChanged("Top");
            }
        }
        public string Name
        {
            get => name;
            set
            {
                name = value;
                NotifyPropertyChanged("Name");
            }
        }
        public string OriginalFile
        {
            get => originalFile;
            set
            {
                originalFile = value;
                NotifyPropertyChanged("OriginalFile");
            }
        }
        public Uri TempFile
        {
            get => tempFile;
            set
            {
                tempFile = value;
                NotifyPropertyChanged("TempFile");
            }
        }
        public string Folder
        {
            get => folder;
            set
            {
                folder = value;
                NotifyPropertyChanged("Folder");
            }
        }

        public SolidColorBrush BackgroundColor
        {
            get => backgroundColor;
            set
            {
                backgroundColor = value;
                NotifyPropertyChanged("BackgroundColor");
            }
        }
        public SolidColorBrush BorderColor
        {
            get => borderColor;
            set
            {
                borderColor = value;
                NotifyPropertyChanged("BorderColor");
            }
        }
        public SolidColorBrush Color
        {
            get => color;
            set
            {
                color = value;
                NotifyPropertyChanged("Color");
            }
        }
        /// <summary>
        /// Rounds to one decimal place through decimal. For example, 0.46 becomes 0.5, and 0.45
        /// becomes 0.4 because decimal.Round rounds halves to even. NaN or infinity makes
        /// Convert.ToDecimal throw.
        /// </summary>
        public double BorderOpacity
        {
            get => borderOpacity;
            set
            {
                borderOpacity = System.Convert.ToDouble(decimal.Round(System.Convert.ToDecimal(value), 1));
                NotifyPropertyChanged("BorderOpacity");
            }
        }
        public double Size
        {
            get => size;
            set
            {
                // Only a value different from the stored one triggers work, and it is stored
                // rounded to a whole number. So with 120 stored, setting 120.4 keeps 120, and
                // setting 120.4 again passes the check once more and re-notifies.
                if (value != size)
                {
                        size = System.Math.Round(value);                 
                    NotifyPropertyChanged("Size");
                    // Width and Height have no backing field and return size, so bindings must be
                    // told they changed too. Left and Top are re-announced so position bindings
                    // are re-read against the new size.
                    NotifyPropertyChanged("Width");
                    NotifyPropertyChanged("Height");
                    NotifyPropertyChanged("Left");
                    NotifyPropertyChanged("Top");
                    System.Console.WriteLine("Size " + size.ToString());
                    System.Console.WriteLine("Left " + Left.ToString());
                    System.Console.WriteLine("Top " + Top.ToString());
                    System.Console.WriteLine("-------- ");
                }
            }
        }
        public int BorderSize
        {
            get => borderSize;
            set
            {
                borderSize = value;
                NotifyPropertyChanged("BorderSize");
            }
        }
        public CornerRadius CornerRadius
        {
            get => cornerRadius;
            set
            {
                cornerRadius = value;
                NotifyPropertyChanged("CornerRadius");
            }
        }
        public int RotationDegree
        {
            // Convert.ToInt32 rounds the decimal backing field, but the setter only ever stores
            // ints, so whole degrees come back unchanged.
            get => System.Convert.ToInt32(rotationDegree);
            set
            {
                rotationDegree = value;
                NotifyPropertyChanged("RotationDegree");
            }
        }
        public bool IsFlipedHorizontal
        {
            get => isFlipedHorizontal;
            set
            {
                isFlipedHorizontal = value;
                NotifyPropertyChanged("IsFlipedHorizontal");
            }
        }
        public bool IsFlipedVertical
        {
            get => isFlipedVertical;
            set
            {
                isFlipedVertical = value;
                NotifyPropertyChanged("IsFlipedVertical");
            }
        }

        public bool AsShadow
        {
            get => asShadow;
            set
            {
                asShadow = value;
                NotifyPropertyChanged("AsShadow");
            }
        }
        public Thickness BorderThickness
        {
            get => borderThickness;
            set
            {
                borderThickness = value;
                NotifyPropertyChanged("BorderThickness");
            }
        }
        /// <summary>
        /// Derived from size with no storage; the Size setter raises their notifications.
        /// </summary>
        public double Width => size;

        public double Height => size;
        /// <summary>
        /// Margin and Padding compare with the current Thickness first, so assigning an equal value
        /// raises nothing.
        /// </summary>
        public Thickness Margin
        {
            get
            {
                return margin;
            }
            set
            {
                if (margin != value)
                {
                    margin = value;
                    NotifyPropertyChanged("Margin");
                }
            }
        }
        public Thickness Padding
        {
            get
            {
                return padding;
            }
            set
            {
                if (padding != value)
                {
                    padding = value;
                    NotifyPropertyChanged("Padding");
                }
            }
        }
        /// <summary>
        /// The shadow properties follow the same rule of notifying only on a real change.
        /// ShadowColor compares brush references, so a different brush object with the same color
        /// still notifies.
        /// </summary>
        public double ShadowBlur
        {
            get
            {
                return shadowBlur;
            }
            set
            {
                if (shadowBlur != value)
                {
                    shadowBlur = value;
                    NotifyPropertyChanged("ShadowBlur");
                }
            }
        }
        public double ShadowOpacity
        {
            get
            {
                return shadowOpacity;
            }
            set
            {
                if (shadowOpacity != value)
                {
                    shadowOpacity = value;
                    NotifyPropertyChanged("ShadowOpacity");
                }
            }
        }
        public double ShadowDepth
        {
            get
            {
                return shadowDepth;
            }
            set
            {
                if (shadowDepth != value)
                {
                    shadowDepth = value;
                    NotifyPropertyChanged("ShadowDepth");
                }
            }
        }
        public double ShadowDirection
        {
            get
            {
                return shadowDirection;
            }
            set
            {
                if (shadowDirection != value)
                {
                    shadowDirection = value;
                    NotifyPropertyChanged("ShadowDirection");
                }
            }
        }
        public SolidColorBrush ShadowColor
        {
            get
            {
                return shadowColor;
            }
            set
            {
                if (shadowColor != value)
                {
                    shadowColor = value;
                    NotifyPropertyChanged("ShadowColor");
                }
            }
        }
        public ShapeType ShapeType
        {
            get => shapeType;
            set
            {
                shapeType = value;
                // None clears the decoration: border opacity 1, no padding, no rounding and a
                // transparent background. BorderColor is left as it was.
                if (shapeType == ShapeType.None)
                {
                    BorderOpacity = 1;
                    Padding = new Thickness(0);
                    CornerRadius = new CornerRadius(0);
                    BackgroundColor = Brushes.Transparent;
                }
                else if ((shapeType == ShapeType.Ellipse) || (shapeType == ShapeType.Hexagone))
                {
                    CornerRadius = new CornerRadius(0);
                    Padding = new Thickness(Width / 5);
                    // Default colors apply only when none is set, so colors chosen earlier survive
                    // a shape change.
                    if (BackgroundColor == null) BackgroundColor = Brushes.SlateBlue;
                    if (BorderColor == null) BorderColor = Brushes.DarkSlateBlue;
                }
                else
                {
                    // Any other shape gets the same default colors and a fixed padding of 10.
                    if (BackgroundColor == null) BackgroundColor = Brushes.SlateBlue;
                    if (BorderColor == null) BorderColor = Brushes.DarkSlateBlue;
                    CornerRadius = new CornerRadius(0);
                    Padding = new Thickness(10);
                }
                // ShapeType itself is announced only here, after every dependent value is in
                // place, so listeners reading those values see the new state.
                NotifyPropertyChanged("ShapeType");
                NotifyPropertyChanged("BackgroundColor");
                NotifyPropertyChanged("BorderOpacity");
                NotifyPropertyChanged("BorderColor");
                NotifyPropertyChanged("CornerRadius");
                NotifyPropertyChanged("padding");
            }            
        }
    }
}
