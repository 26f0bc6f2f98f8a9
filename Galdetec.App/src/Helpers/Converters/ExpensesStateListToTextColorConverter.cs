/*
 * Counterpart of the background converter with the colours swapped. Matching entries get
 * WhiteColor text over the principal background, and others get PrincipalColor text.
 */
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class ExpensesStateListToTextColorConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Color result = (Color)Application.Current.Resources["PrincipalColor"];

            int.TryParse(parameter.ToString(), out int comparation);

            // A value that is not an int fails the comparison and keeps PrincipalColor. An
            // unparsable parameter matches only the value 0.
            if (value as int? == comparation)
            {
                result = (Color)Application.Current.Resources["WhiteColor"];
            }

            return result;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) => throw new System.NotImplementedException();
    }
}
