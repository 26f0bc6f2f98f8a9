/*
 * Adds nothing of its own and only hands the profile manager to its base view model.
 */
using Galdetec.App.Managers.Interfaces;

namespace Galdetec.App.ViewModels
{
    public class RootedeDeviceViewModel : GaldetecBaseViewModel
    {
        public RootedeDeviceViewModel(IProfileManager profileManager) : base(profileManager)
        {
        }
    }
}
