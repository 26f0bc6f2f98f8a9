/*
 * Highlights the selected menu entry. It returns MenuSelectedItemBackgroundColor when the bound
 * MenuItemsEnum value equals the number in ConverterParameter, and MenuBackgroundColor otherwise.
 */
using Galdetec.App.Enum;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class MenuItemToBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Color result = (Color)Application.Current.Resources["MenuBackgroundColor"];
            MenuItemsEnum menuItem = (MenuItemsEnum)(value);
            // int.Parse throws if the parameter is not a whole number. For example, parameter "3"
            // matches a menu item whose underlying value is 3.
            int currentItem = int.Parse(parameter.ToString());
            if ((int)menuItem == currentItem)
            {
                result = (Color)Application.Current.Resources["MenuSelectedItemBackgroundColor"];
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
