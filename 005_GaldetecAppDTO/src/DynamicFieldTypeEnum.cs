using System.Net.Http;
namespace Galdetec.App.DTO
{
    /// <summary>
    /// Numbering skips 10; new members must not reuse existing numbers, since values are exchanged
    /// as ints.
    /// </summary>
    public enum DynamicFieldTypeEnum
    {
        TextBoxText = 1,
        DatePicker = 2,
        TextBoxNumber = 3,
        TextBoxDigit = 4,
        ListPicker = 5,
        MultipleSelector = 6,
        TipListPicker = 7,
        BooleanCheckBox = 8,
        AnalyticalAxesListPicker = 9,
        WebService = 11,
        WebServiceList = 12,
        Combined = 13,
        Nested = 14
    }
}
