/*
 * Codes the input kinds of a dynamic field as integers. Later members reuse earlier values as
 * aliases, so several names can share one number, and some numbers between 10 and 36 have no name.
 */
using System.Net.Http;
namespace Galdetec.App.DTO
{
    public enum DynamicFieldTypeEnum
    {
        /// <summary>
        /// Unset type; a record of this type is stored as Text.
        /// </summary>
        Default = 0,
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
        WebserviceList = 12,
        Combined = 13,
        Nested = 14,
        /// <summary>
        /// Members from 15 on follow in name order.
        /// </summary>
        AutocompleteList = 15,
        /// <summary>
        /// Aliases keep their name-order place but not its number: Boolean sits where 16 would be
        /// yet equals 8, so casting 16 gives a value that is not a defined member.
        /// </summary>
        Boolean = BooleanCheckBox,
        Check = 17,
        Counter = 18,
        CustomField = Nested,
        Date = DatePicker,
        Digit = TextBoxDigit,
        ExpenseListAPI = 22,
        Extended = Combined,
        FactCard = 24,
        Form = MultipleSelector,
        List = ListPicker,
        ListDetail = 27,
        Location = 28,
        NestedCustomField = Nested,
        NestedFieldAPI = Nested,
        Number = TextBoxNumber,
        Other = 32,
        PaymentType = 33,
        SelectList = 34,
        Text = TextBoxText,
        WebServiceSelect = WebService
    }
}
