using System;
using System.Globalization;
using Xamarin.Forms;

namespace BranoTor.Converters
{
    /// <summary>
    /// True for false and false for true, so a lock flag can drive IsEnabled.
    /// </summary>
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(bool)value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(bool)value;
    }
}
