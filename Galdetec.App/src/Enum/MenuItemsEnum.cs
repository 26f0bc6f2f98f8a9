/*
 * Menu entries numbered in steps of ten from 10 to 140, with None = 0; the gaps let new entries
 * sit between existing ones without renumbering.
 */
namespace Galdetec.App.Enum
{
    public enum MenuItemsEnum
    {
        None = 0,
        CaptureExpense = 10,
        PickExpense = 20,
        ManualTicket = 30,
        MileageTicket = 40,
        SavedExpenses = 50,
        SavedReports = 60,
        NewReport = 70,
        CreateFastReport = 80,
        Notification = 90,
        Configuration = 100,
        Advances = 110,
        PerDiemExpense = 120,
        CustomCompanyInternalInformation = 130,
        Delegation = 140
    }
}
