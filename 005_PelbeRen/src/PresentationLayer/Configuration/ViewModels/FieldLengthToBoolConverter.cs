/*
 * Returns true only when the value's text is non-empty and not a whole number. For example, "12"
 * gives false, "" gives false and "abc" gives true. ConvertBack always returns an empty string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Configuration.ViewModels
{
    public class FieldLengthToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var returnBool = false;
            var valueString = value.ToString();

            if (valueString != string.Empty)
            {
                int outValue;
                if (!int.TryParse(valueString, out outValue))
                {
                    returnBool = true;
                }
            }

            return returnBool;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Empty;
        }
    }
}
