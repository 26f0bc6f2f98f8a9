/*
 * Codes entity kinds for custom fields; GestionError is negative and 4 has no member.
 */
namespace Galdetec.App.DTO.Enum
{
    public enum EntityTypeCustomField
    {
        Expense = 1,
        Report = 2,
        User = 3,
        Workflow = 5,
        Advance = 6,
        GestionError = -1,
    }
}
