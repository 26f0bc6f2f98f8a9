/*
 * Declares a single ShowStore operation with no inputs and no result.
 */
namespace Galdetec.App.Interfaces
{
    public interface IRatingService
    {
        void ShowStore();
    }
}
