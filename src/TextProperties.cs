/*
 * Holds the editable state of one text element (font, styling, alignment, position, size, border,
 * background, rotation, flip and drop-shadow settings) and raises PropertyChanged so a bound view
 * can follow each edit. Every public setter writes its backing field and then calls
 * NotifyPropertyChanged with the property's exact public name. Some setters skip the event when
 * the value is unchanged. ShapeType and the three alignment flags are the only setters that also
 * change other properties, so assigning them fans out into several notifications. Initial values
 * come from field initializers, not from running those setters.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace Beldevex.Designer.MediaExplorer
{
    /// <summary>
    /// Runtime serialization works on the private fields below, so renaming or retyping a field
    /// changes what serialized data contains.
    /// </summary>
    [Serializable]
    public class TextProperties : INotifyPropertyChanged
    {
        private FontFamily family;
        private bool isBold;
        private bool isItalic;
        private bool isStrikedThru;
        private bool isUnderline;
        /// <summary>
        /// The 500 by 500 default box matters to the Ellipse branch of ShapeType, which derives its
        /// padding from this width.
        /// </summary>
        private double width = 500;
        private double height = 500;
        private bool isFlipedHorizontal = false;
        private bool isFlipedVertical = false;
        /// <summary>
        /// Until assigned, this holds TextAlignment's zero value, Left, while isAlignLeft stays
        /// false. The alignment flags drive this value; it is never read back into them.
        /// </summary>
        private TextAlignment textAlignment;
        private Thickness margin = new Thickness(0);
        private Thickness padding = new Thickness(0);
        private string text;
        private double left;
        private double top;
        private bool isActive;
        private bool isAlignRight;
        private bool isAlignLeft;

        #region Shadow
        /// <summary>
        /// The shadow defaults are blur 15, opacity 1, depth 5 and direction 300. They apply even
        /// while asShadow is false, so turning the shadow on shows these values.
        /// </summary>
        private double shadowBlur = 15;
        private double shadowOpacity = 1;
        private double shadowDepth = 5;
        private double shadowDirection = 300;
        private SolidColorBrush shadowColor = Brushes.Black;
        private bool asShadow = false;
        #endregion
        /// <summary>
        /// This is stored as decimal but exposed only through the int RotationDegree property.
        /// </summary>
        private decimal rotationDegree = 0;
        private CornerRadius cornerRadius = new CornerRadius(0);
        private int borderSize = 0;
        /// <summary>
        /// The initial 100 is not rounded. Any value written through BorderOpacity is rounded to
        /// one decimal place.
        /// </summary>
        private double borderOpacity = 100;
        private SolidColorBrush color = Brushes.Black;
        private SolidColorBrush borderColor = Brushes.SlateBlue;
        /// <summary>
        /// The brush defaults are non-null, so the null checks in the ShapeType setter only fill in
        /// colours after a caller has set a brush to null.
        /// </summary>
        private SolidColorBrush backgroundColor = Brushes.DarkSlateBlue;
        private bool isAlignCenter;
        private Thickness borderThickness = new Thickness(0);
        private double size = 24;
        /// <summary>
        /// This holds ShapeType's zero value until assigned. Only assignment runs the setter's
        /// padding, corner and colour side effects.
        /// </summary>
        private ShapeType textShapeType;
        public ShapeType ShapeType
        {
            get { return textShapeType; }
            // Each branch resets the shape-dependent look. None clears padding and corners and
            // sets BorderOpacity to 1. Rectangle and RoundedRectangle use padding 10 with corner
            // radius 0 or 10. Ellipse pads by a fifth of the current Width. Any other value
            // changes only the stored type and still raises the events below.
            set
            {
                textShapeType = value;
                if(textShapeType == ShapeType.None)
                {                    
                    BorderOpacity = 1;
                    Padding = new Thickness(0);
                    CornerRadius = new CornerRadius(0);
                }
                else if (textShapeType == ShapeType.Rectangle)
                {
                    // Colours are filled only when missing, so a brush the user already chose
                    // survives switching between shapes.
                    if(BackgroundColor==null)BackgroundColor = Brushes.SlateBlue;
                    if(BorderColor==null)BorderColor = Brushes.DarkSlateBlue;                    
                    CornerRadius = new CornerRadius(0);
                    Padding = new Thickness(10);
                }
                else if (textShapeType == ShapeType.RoundedRectangle)
                {
                    // RoundedRectangle differs from Rectangle only by the 10-unit corner radius.
                    CornerRadius = new CornerRadius(10);
                    Padding = new Thickness(10);
                    if (BackgroundColor == null) BackgroundColor = Brushes.SlateBlue;
                    if (BorderColor == null) BorderColor = Brushes.DarkSlateBlue;                   
                }
                else if (textShapeType == ShapeType.Ellipse)
                {
                    CornerRadius = new CornerRadius(0);
                    // This is computed once from Width at the moment of switching. For example,
                    // Width 500 gives 100 on every side. Later Width changes do not update it.
                    Padding = new Thickness(Width/5);                  
                    if (BackgroundColor == null) BackgroundColor = Brushes.SlateBlue;
                    if (BorderColor == null) BorderColor = Brushes.DarkSlateBlue;                   
                }

                // These events fire even when a branch left a value alone, and Padding,
                // CornerRadius or BorderOpacity may already have been raised by their own setters,
                // so listeners see repeats.
                NotifyPropertyChanged("ShapeType");
                NotifyPropertyChanged("BackgroundColor");
                NotifyPropertyChanged("BorderOpacity");
                NotifyPropertyChanged("BorderColor");
                NotifyPropertyChanged("CornerRadius");
                NotifyPropertyChanged("Padding");              
            }
        }
        public bool IsAlightRight
        {
            get { return isAlignRight; }
            set
            {
                // Setting true forces TextAlignment to Right. Setting false leaves TextAlignment
                // as it was, and neither value clears the Left or Center flags, so callers keep
                // the three flags exclusive themselves.
                isAlignRight = value;
                NotifyPropertyChanged("IsAlightRight");
                if (value) TextAlignment = TextAlignment.Right;
                NotifyPropertyChanged("TextAlignment");
            }
        }
        public bool IsAlightLeft
        {
            get { return isAlignLeft; }
            set
            {
                // This works like IsAlightRight, but forces TextAlignment to Left only when set to
                // true.
                isAlignLeft = value;
                NotifyPropertyChanged("IsAlightLeft");
                if (value) TextAlignment = TextAlignment.Left;
                NotifyPropertyChanged("TextAlignment");
            }
        }
        public bool IsAlignCenter
        {
            get { return isAlignCenter; }
            set
            {
                // This works like IsAlightRight, but forces TextAlignment to Center only when set
                // to true.
                isAlignCenter = value;
                NotifyPropertyChanged("IsAlignCenter");
                if (value) TextAlignment = TextAlignment.Center;
                NotifyPropertyChanged("TextAlignment");
            }
        }
        public double Left
        {
            get { return left; }
            set
            {
                left = value;
                NotifyPropertyChanged("Left");
            }
        }
        public bool IsActive
        {
            get { return isActive; }
            set
            {
                isActive = value;
                NotifyPropertyChanged("IsActive");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Each caller passes the name explicitly rather than relying on CallerMemberName. The
        /// string must match the public property name exactly, including spellings such as
        /// IsAlightRight or IsStrickThru, or bound views will not refresh.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // With no handler attached, nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public FontFamily FontFamily
        {
            get { return family; }
            set
            {
                family = value;
                NotifyPropertyChanged("FontFamily");
            }
        }

        public bool IsBold
        {
            get { return isBold; }
            set
            {
                isBold = value;
                NotifyPropertyChanged("IsBold");
            }
        }

        public bool IsItalic
        {
            get { return isItalic; }
            set
            {
                isItalic = value;
                NotifyPropertyChanged("IsItalic");
            }
        }
        public bool IsUnderlined
        {
            get { return isUnderline; }
            set
            {
                isUnderline = value;
                NotifyPropertyChanged("IsUnderlined");
            }
        }

        public bool IsStrickThru
        {
            get { return isStrikedThru; }
            set
            {
                isStrikedThru = value;
                NotifyPropertyChanged("IsStrickThru");
            }
        }


        public TextAlignment TextAlignment
        {
            get { return textAlignment; }
            set
            {
                textAlignment = value;
                NotifyPropertyChanged("TextAlignment");
            }
        }

        public double Top
        {
            get { return top; }
            set
            {
                top = value;
                NotifyPropertyChanged("Top");
            }
        }

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                NotifyPropertyChanged("Text");
            }
        }


        public SolidColorBrush BackgroundColor
        {
            get { return backgroundColor; }
            set
            {
                backgroundColor = value;
                NotifyPropertyChanged("BackgroundColor");
            }
        }

        public SolidColorBrush BorderColor
        {
            get { return borderColor; }
            set
            {
                borderColor = value;
                NotifyPropertyChanged("BorderColor");
            }
        }
        public SolidColorBrush Color
        {
            get { return color; }
            set
            {
                color = value;
                NotifyPropertyChanged("Color");
            }
        }

        public double BorderOpacity
        {
            get { return borderOpacity; }
            set
            {
                // The value round-trips through decimal to keep one decimal place, using
                // decimal.Round's default to-even rule. For example, 0.46 becomes 0.5, 0.25
                // becomes 0.2 and 0.35 becomes 0.4. NaN or infinity make Convert.ToDecimal throw
                // OverflowException.
                borderOpacity = Convert.ToDouble(decimal.Round(Convert.ToDecimal(value), 1));
                NotifyPropertyChanged("BorderOpacity");
            }
        }
        public double Size
        {
            get { return size; }
            set
            {
                size = value;
                NotifyPropertyChanged("Size");
            }
        }
        public int BorderSize
        {
            get { return borderSize; }
            set
            {
                // Nothing in this class keeps BorderSize and BorderThickness in step. Each is
                // stored and notified on its own.
                borderSize = value;
                NotifyPropertyChanged("BorderSize");
            }
        }
        public CornerRadius CornerRadius
        {
            get { return cornerRadius; }
            set
            {
                cornerRadius = value;
                NotifyPropertyChanged("CornerRadius");
            }
        }
        public int RotationDegree
        {
            // The conversion back is exact because the setter stores only int values.
            get { return Convert.ToInt32(rotationDegree); }
            set
            {
                // The int widens to decimal without loss.
                rotationDegree = value;
                NotifyPropertyChanged("RotationDegree");
            }
        }
        public bool IsFlipedHorizontal
        {
            get { return isFlipedHorizontal; }
            set
            {
                isFlipedHorizontal = value;
                NotifyPropertyChanged("IsFlipedHorizontal");
            }
        }
        public bool IsFlipedVertical
        {
            get { return isFlipedVertical; }
            set
            {
                isFlipedVertical = value;
                NotifyPropertyChanged("IsFlipedVertical");
            }
        }
        //SHADOW
        public bool AsShadow
        {
            get { return asShadow; }
            set
            {
                asShadow = value;
                NotifyPropertyChanged("AsShadow");
            }
        }
        public Thickness BorderThickness
        {
            get { return borderThickness; }
            set
            {
                borderThickness = value;
                NotifyPropertyChanged("BorderThickness");
            }
        }
        public double Width
        {
            get { return width; }
            set
            {
                // Width, Height, Margin, Padding and the shadow numbers raise PropertyChanged only
                // on a real change. The other setters raise it on every assignment, even with the
                // same value.
                if (width != value)
                {
                    width = value;
                    NotifyPropertyChanged("Width");
                }
            }
        }
        public double Height
        {
            get { return height; }
            set
            {
                if (height != value)
                {
                    height = value;
                    NotifyPropertyChanged("Height");
                }
            }
        }
        public Thickness Margin
        {
            get { return margin; }
            set
            {
                // Thickness compares all four sides by value, so assigning an equal new Thickness
                // raises no event.
                if (margin != value)
                {
                    margin = value;
                    NotifyPropertyChanged("Margin");
                }
            }

        }
        public Thickness Padding
        {
            get { return padding; }
            set
            {
                if (padding != value)
                {
                    // The ShapeType setter relies on this setter, then raises Padding again
                    // itself, so listeners get the event even when the padding was unchanged.
                    padding = value;
                    NotifyPropertyChanged("Padding");
                }
            }

        }
        public double ShadowBlur
        {
            get { return shadowBlur; }
            set
            {
                // Comparison is exact double equality. For example, 15.0 and 15.0000001 count as
                // different and notify.
                if (shadowBlur != value)
                {
                    shadowBlur = value;
                    NotifyPropertyChanged("ShadowBlur");
                }
            }
        }
        public double ShadowOpacity
        {
            get { return shadowOpacity; }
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
            get { return shadowDepth; }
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
            get { return shadowDirection; }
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
                // This compares brush references, so assigning a different brush of the same
                // colour still counts as a change and notifies.
                if (shadowColor != value)
                {
                    shadowColor = value;
                    NotifyPropertyChanged("ShadowColor");
                }
            }
        }
    }
}
