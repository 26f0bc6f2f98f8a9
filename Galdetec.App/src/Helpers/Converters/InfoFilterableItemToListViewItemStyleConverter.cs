using System;
using System.Globalization;
using Galdetec.App.Components;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    /// <summary>
    /// True only for an InfoFilterableItem, whose informative row is then shown.
    /// </summary>
    public class InfoFilterableItemToListViewItemStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is InfoFilterableItem;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
