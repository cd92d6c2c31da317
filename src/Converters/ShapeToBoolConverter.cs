/*
 * Reports whether a bound ShapeType matches the shape named by the converter parameter or, without
 * a parameter, whether any shape other than None is set.
 */
using System;
using System.Globalization;
using WPFGenericControls;

namespace Beldevex.Designer.MediaExplorer.Converters
{
    public class ShapeToBoolConverter : ConverterSingleBinding
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return false;

            if (value is ShapeType)
            {
                ShapeType shapeType = (ShapeType)value;
                if (parameter != null)
                {
                    // Comparison is by enum name, so a parameter "Ellipse" matches
                    // ShapeType.Ellipse; case must match exactly.
                    return shapeType.ToString() == parameter.ToString();
                }
                else
                    return shapeType != ShapeType.None;
            }
            else
                return false;
        }

    }
}
