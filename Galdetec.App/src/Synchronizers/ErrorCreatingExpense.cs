/*
 * Holds a single text message about a failed expense creation.
 */
namespace Galdetec.App.Synchronizers
{
    public class ErrorCreatingExpense
    {
        public string Message { get; set; }
    }
}
