/*
 * Maps a ViewMode to a bool for one-way bindings. With a true bool parameter, any mode except
 * Cover3D gives true; otherwise only Contents does. A null or non-ViewMode value gives false, and
 * ConvertBack throws NotSupportedException.
 */
using System;
using System.Windows.Data;

namespace Galsavo.Preview
{
    public class ViewModeBoolConverter : IValueConverter
    {
        #region IValueConverter メンバ

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter != null && parameter is bool && ((bool)parameter) == true)
            {
                return (value != null && value is ViewMode && (ViewMode)value != ViewMode.Cover3D);
            }
            else
            {
                return (value != null && value is ViewMode && (ViewMode)value == ViewMode.Contents);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
