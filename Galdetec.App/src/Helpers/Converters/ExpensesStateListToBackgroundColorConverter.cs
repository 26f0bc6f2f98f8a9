/*
 * Highlights the selected entry of a state list. The background is PrincipalColor when the bound
 * int equals the int parsed from the parameter, and WhiteColor otherwise.
 */
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class ExpensesStateListToBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var result = (Color)Application.Current.Resources["WhiteColor"];

            int.TryParse(parameter.ToString(), out int comparation);

            // A value that is not an int becomes null, and a null never equals the parsed number,
            // so it stays white. An unparsable parameter compares as 0.
            if (value as int? == comparation)
            {
                result = (Color)Application.Current.Resources["PrincipalColor"];
            }

            return result;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) => throw new System.NotImplementedException();
    }
}
