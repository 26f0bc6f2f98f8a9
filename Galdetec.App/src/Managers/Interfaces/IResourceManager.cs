/*
 * Declares loading localized resources into memory and reacting to a change of device language.
 */
namespace Galdetec.App.Managers.Interfaces
{
    public interface IResourceManager
    {
        void LoadResourcesInMemory(bool force = false);

        void ChangeDeviceLanguage();
    }
}
