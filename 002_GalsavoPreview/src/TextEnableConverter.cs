/*
 * A multi-value converter that yields true only when the first bound value is a string holding a
 * whole number from 1 up to the second bound value, an int page count; it converts one way only.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Galsavo.Preview
{
    public class TextEnableConverter : IMultiValueConverter
    {

        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values[0] != null && values[0].GetType().Equals(typeof(string)) &&
                values[1] != null && values[1] is int)
            {
                int val;
                int pageMaxCount = (int)values[1];

                if (!int.TryParse(values[0] as string, out val))
                    return false;

                // Example: "3" with a count of 10 gives true; "0", "11" or "abc" give false.
                return val <= pageMaxCount && val > 0;
            }

            return false;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
