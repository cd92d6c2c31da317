// Stand-in for ConverterSingleBinding of the WPFGenericControls library (not served by any
// registry here): the base of one-way value converters.
using System;
using System.Globalization;
using System.Windows.Data;

namespace WPFGenericControls
{
    public abstract class ConverterSingleBinding : IValueConverter
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
