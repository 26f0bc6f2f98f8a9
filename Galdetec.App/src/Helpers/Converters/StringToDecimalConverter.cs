/*
 * Parses a bound string into a decimal, returning null for a null or non-string value.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class StringToDecimalConverter : IValueConverter
    {
	    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	    {
		    decimal result;
		    result = 0;


		    string currentString = value as string;
		    if (currentString == null)
		    {
				return null;
		    }

		    // Parsing uses the current thread culture, not the culture argument, and unparsable
		    // text such as "abc" yields 0.
		    decimal.TryParse(currentString, out result);

		    return result;
	    }

	    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	    {
		    return 55;
	    }
    }
}
