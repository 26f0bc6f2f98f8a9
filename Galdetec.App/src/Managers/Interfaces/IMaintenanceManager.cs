/*
 * Declares fetching the maintenance status and showing the maintenance page under a flag.
 */
namespace Galdetec.App.Managers.Interfaces
{
    public interface IMaintenanceManager
    {
        void FetchMaintenanceStatus();
        void ShowMaintenancePage(bool willActivateMaintenance);
    }
}
