using System;
using System.Globalization;

namespace Vector.WinFormsMvvm
{
    /// <summary>
    /// Converts a value on its way from the source to the target, and back.
    /// </summary>
    public interface IValueConverter
    {
        #region Methods

        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);

        #endregion
    }
}
