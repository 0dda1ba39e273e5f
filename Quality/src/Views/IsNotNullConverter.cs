using System;
using System.Globalization;
using Xamarin.Forms;

namespace Quality.Views
{
    /// <summary>
    /// True for a value that is set: shows a control only where the view model gives it a command.
    /// </summary>
    public class IsNotNullConverter : IValueConverter
    {
        public static readonly IsNotNullConverter Instance = new IsNotNullConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
