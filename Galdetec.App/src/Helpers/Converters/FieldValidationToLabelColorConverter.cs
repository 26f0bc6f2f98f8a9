/*
 * Picks the style for a form field from whether it is a required field left empty. The bound bool
 * chooses between a warning style and the normal one. The ConverterParameter names the field kind
 * as a FieldValidationTypeEnum member, which selects the pair of styles.
 */
using System;
using System.Globalization;
using Galdetec.App.Components;
using Galdetec.App.Enum;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    internal class FieldValidationToLabelColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "";
            }
            // The bound value must be a bool and the parameter a string naming an enum member.
            // Enum.Parse is case-sensitive here and throws for an unknown name, so "Label" parses
            // but "label" does not.
            bool isRequiredFieldEmpty = (bool)value;
            var fieldValidationType = System.Enum.Parse(typeof(FieldValidationTypeEnum), (string)parameter);

            if (fieldValidationType is FieldValidationTypeEnum)
            {
                switch ((FieldValidationTypeEnum)fieldValidationType)
                {
                    case FieldValidationTypeEnum.Label:
                        return isRequiredFieldEmpty ? (Style)Application.Current.Resources["LabelEmptyRequiredField"] : (Style)Application.Current.Resources["Label"];
                    case FieldValidationTypeEnum.CurrencyButton:
                        return isRequiredFieldEmpty ? (Style)Application.Current.Resources["ResumeCurrencyStyleRequiredField"] : (Style)Application.Current.Resources["ResumeCurrencyStyle"];
                    case FieldValidationTypeEnum.ExtendedLabel:
                        return isRequiredFieldEmpty ? (Style)Application.Current.Resources["ExtendedLabelEmptyRequiredField"] : (Style)Application.Current.Resources["Body1BlueLeft"];
                }
            }
            // Reached when the parsed member has no case above. Like a null value, it yields an
            // empty string instead of a Style.
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
