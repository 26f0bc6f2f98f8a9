/*
 * Declares a parameterless pair of Subscribe and Unsubscribe calls.
 */
namespace Galdetec.App.Interfaces
{
    public interface INotificator
    {
        void Subscribe();

        void Unsubscribe();
    }
}
