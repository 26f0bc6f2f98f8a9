/*
 * Where an expense came from, numbered one to three, with no zero member.
 */
namespace Galdetec.Service.Http.Enum
{
    public enum ExpenseSourceEnum
    {
        GestionError = 1,
        Gestion = 2,
        CardTransaction = 3
    }
}
