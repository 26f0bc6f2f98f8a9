/*
 * Declares a single boolean check for whether the device is rooted.
 */
namespace Galdetec.App.Interfaces
{
    public interface IRootManager
    {
        bool IsDeviceRooted();
    }
}
