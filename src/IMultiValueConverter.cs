using System;
using System.Globalization;

namespace Vector.WinFormsMvvm
{
    /// <summary>
    /// Joins the values of several sources into one target value, and splits it back into one
    /// value per source.
    /// </summary>
    public interface IMultiValueConverter
    {
        #region Methods

        object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);
        object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture);

        #endregion
    }
}
