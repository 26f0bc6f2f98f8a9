/*
 * Declares storing and reading whether the active user has been synchronized.
 */
namespace Galdetec.App.Managers.Interfaces
{
    public interface IUserSynchronizedManager
    {
        void SetCurrentUserSynchronized(bool synchronized);

        bool IsUserSynchronized();
    }
}
