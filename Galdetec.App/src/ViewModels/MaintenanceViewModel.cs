/*
 * Keeps the maintenance status current while the maintenance page is visible: each return of the
 * app from the background triggers a status fetch, and the subscription lasts only from appearance
 * to disappearance.
 */
using System;
using Galdetec.App.DTO;
using Galdetec.App.Managers;
using Galdetec.App.Managers.Interfaces;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels
{
    public class MaintenanceViewModel : GaldetecBaseViewModel
    {
        private readonly IMaintenanceManager _maintenanceManager;

        public MaintenanceViewModel(IMaintenanceManager maintenanceManager, IProfileManager profileManager) : base(profileManager)
        {
            _maintenanceManager = maintenanceManager;
        }

        public override void OnAppearing()
        {
            // The message payload is ignored; only its arrival matters.
            MessagingCenter.Subscribe<object>(this, "ComeBackFromBackground",
                (arg) => _maintenanceManager.FetchMaintenanceStatus());

            base.OnAppearing();
        }

        public override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<object>(this, "ComeBackFromBackground");
            base.OnDisappearing();
        }
    }
}
