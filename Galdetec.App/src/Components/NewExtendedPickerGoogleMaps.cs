/*
 * A picker variant whose tap pushes a maps-backed search page instead of the item list. The
 * constructor passes itself to the bootstrapper, and SetContainer resolves the maps service and
 * connectivity manager.
 */
using Autofac;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Infrastructure.Ioc;
using Xamarin.Forms;
using Galdetec.App.Services.Interfaces;
using System.Threading.Tasks;

namespace Galdetec.App.Components
{
    public class NewExtendedPickerGoogleMaps : NewExtendedPicker, IContainerHost
    {
        /// <summary>
        /// These are static, so all instances share the pair from the most recent SetContainer
        /// call.
        /// </summary>
        private static IGoogleMapsService _googleMapsService = null;
        private static IConnectivityManager _connectivityManager = null;

        public NewExtendedPickerGoogleMaps()
        {
            Bootstrapper.InjectContainerToHost(this);//This should be the first line in constructor
        }

        protected override async Task PressExtendedPicker()
        {
            // Id is left at 0, so when the host page reappears OnApperingPage sets SelectedItemId
            // to 0.
            this.Parameters = new ExtendedPickerParameters()
            {
                Text = SelectedItem,
                Token = Token
            };

            var googleMapsPage = new ExtendedPickerGoogleMapsPage(this.Parameters, _googleMapsService, _connectivityManager, EmptyListMessage) { Title = Title };
            await this.Navigation.PushAsync(googleMapsPage);
        }

        public void SetContainer(IContainer container)
        {
            _googleMapsService = container.Resolve<IGoogleMapsService>();
            _connectivityManager = container.Resolve<IConnectivityManager>();
        }
    }
}
