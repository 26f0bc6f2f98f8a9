/*
 * Declares an operation that refreshes the navigation bar and one that changes its text color.
 */
namespace Galdetec.App.Interfaces
{
    public interface INavigationBarManager
    {
        void Update();
        void ChangeNavigationBarTextColor();
    }
}
