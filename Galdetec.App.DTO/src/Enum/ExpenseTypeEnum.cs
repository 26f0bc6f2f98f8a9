/*
 * Codes expense types; 4 is skipped and zero has no name, so neither is a defined member.
 */
namespace Galdetec.App.DTO.Enum
{
    public enum ExpenseTypeEnum
    {
        Standard = 1,
        PDF = 2,
        Txt = 3,
        Mileage = 5,
        PerDiem = 6,
        CABIFY = 7,
        TravelPerk = 8,
        GrupoAuro = 9,
        PAYPAL = 10,
        REVOLUT = 11,
        UBER = 12,
        INVOICE_TO_ACCOUNT = 13
    }
}
