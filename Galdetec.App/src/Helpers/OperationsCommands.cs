/*
 * Holds the single operation command string, Rejected.
 */
namespace Galdetec.App.Helpers
{
    public static class OperationsCommands
    {
        public const string Rejected = "Rejected";
    }
}
