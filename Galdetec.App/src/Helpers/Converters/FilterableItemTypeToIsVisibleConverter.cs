using System;
using System.Globalization;
using Galdetec.App.Components;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    /// <summary>
    /// True for selectable items; false for an InfoFilterableItem, which only informs.
    /// </summary>
    public class FilterableItemTypeToIsVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is InfoFilterableItem);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
