/*
 * Kinds of dynamic field input, with explicit values; TextBoxNumber is 3 and TextBoxDigit is 4.
 */
namespace Galdetec.App.Components.DynamicFields.Models
{
    public enum DynamicFieldTypeEnum
    {
        TextBoxText = 1,
        DatePicker = 2,
        TextBoxDigit = 4,
        TextBoxNumber = 3,
        ListPicker = 5,
        MultipleSelector = 6
    }
}
