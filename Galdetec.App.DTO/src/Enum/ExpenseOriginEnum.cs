/*
 * Codes where an expense came from, as 1 to 8 with no zero member.
 */
namespace Galdetec.App.DTO.Enum
{
    public enum ExpenseOriginEnum
    {
        Web = 1,
        Mobile = 2,
        ThirdParty = 3,
        EmailParser = 4,
        IntegrationV3 = 5,
        BelvovexCards = 6,
        MXEMailParser = 7,
        MXProvider = 8,
    }
}
