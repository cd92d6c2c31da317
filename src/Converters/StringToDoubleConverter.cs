/*
 * Turns a bound value into a double capped at 500 in both directions; the back path accepts either
 * a selected ComboBoxItem or typed text.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Beldevex.Designer.MediaExplorer.Converters
{
    public class StringToDoubleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Parsing uses the current culture rather than the culture argument; a null value
            // throws, and non-numeric text throws a FormatException.
            double convertedValue = System.Convert.ToDouble(value.ToString());
            // Values above 500 clamp to 500, so 750 yields 500, while 500 itself and negatives
            // pass unchanged.
            if (convertedValue > 500)
                return 500d;
            else
                return System.Convert.ToDouble(value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ComboBoxItem cbItem = value as ComboBoxItem;
            if (cbItem != null)
            {
                // A picked item's content is read as the number and capped at 500.
                double convertedValue = System.Convert.ToDouble(cbItem.Content.ToString());
                if (convertedValue > 500)
                    return 500d;
                else
                    return convertedValue;
            }
            else
            {
                // Typed text is read as the number and capped the same way.
                double convertedValue = System.Convert.ToDouble(value.ToString());
                if(convertedValue > 500)
                    return 500d;
                else
                    return convertedValue;

            }
        }
    }

}
