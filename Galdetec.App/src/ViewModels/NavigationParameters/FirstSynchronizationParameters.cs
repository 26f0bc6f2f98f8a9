/*
 * Selects the kind of first synchronization and carries a flag for returning to the logged-in
 * user.
 */
namespace Galdetec.App.ViewModels.NavigationParameters
{
    public class FirstSynchronizationParameters
    {
        public FirstSynchronizationType FirstSynchronizationType { get; set; }
        public bool BackToLoggedUser { get; set; }
    }
}
