/*
 * Lets the user search for an address through the Google Maps service and pick one from a list. As
 * the user types, the handler waits a second and only queries when the text has not changed in the
 * meantime, has at least three characters and the network is available. Results are mapped into
 * list items. Choosing one writes its text back into the shared parameters object and pops the
 * page. The field holding the latest text is what ties the typing handler to that delay check.
 */
using Galdetec.App.Core.Connectivity;
using Galdetec.App.DTO;
using Galdetec.App.Helpers;
using Galdetec.App.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExtendedPickerGoogleMapsPage : ContentPage
    {
        readonly IGoogleMapsService _googleMapsService;
        readonly IConnectivityManager _connectivityManager;

        /// <summary>
        /// Shared with the caller: its Token goes to each prediction request, and the chosen
        /// address is written back into its Text.
        /// </summary>
        ExtendedPickerParameters _parameters;

        /// <summary>
        /// Latest search text, overwritten on every keystroke; the delay check compares against it
        /// after waiting.
        /// </summary>
        string _currentText;

        public ExtendedPickerGoogleMapsPage(ExtendedPickerParameters parameter, IGoogleMapsService googleMapsService, IConnectivityManager connectivityManager, string emptyListMessage)
        {
            InitializeComponent();

            emptyMessageLabel.Text = emptyListMessage;

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += OnEraseSearchbarTapped;
            eraseSearch.GestureRecognizers.Add(tapGestureRecognizer);
            eraseSearch.IsVisible = false;

            listOfOptions.ItemSelected += OnListOfOptionsItemSelected;

            _parameters = parameter;

            _googleMapsService = googleMapsService;
            _connectivityManager = connectivityManager;

            search.TextChanged += OnSearchBarTextChangedGoogleMaps;

            emptyMessageStack.IsVisible = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            search.Focus();
        }

        async void OnSearchBarTextChangedGoogleMaps(object sender, TextChangedEventArgs e)
        {
            _currentText = e.NewTextValue;

            if (!string.IsNullOrEmpty(_currentText))
            {
                eraseSearch.IsVisible = true;

                if (_connectivityManager.IsNetworkAvailable)
                {
                    // Length is checked first, so short text never waits. If "Mad" is typed and
                    // then "Madr" within a second, the "Mad" call sees a different current text
                    // and skips, so only the last keystroke queries.
                    if (_currentText.Length >= 3 && !(await CheckIsNewTextTyped(_currentText)))
                    {
                        List<AddressInfo> addresses = new List<AddressInfo>();

                        try
                        {
                            // On failure the request-error message is shown and the previous list
                            // stays in place.
                            addresses = await _googleMapsService.GetPlacesPredictionsAsync(_currentText, _parameters.Token);
                        }
                        catch (Exception)
                        {
                            emptyMessageLabel.Text = LiteralsHelper.GetLiteral("ReportPage_RequestError");
                            emptyMessageStack.IsVisible = true;
                            return;
                        }

                        emptyMessageStack.IsVisible = false;

                        LoadGoogleMapsPlaceAddresses(addresses);

                        // The message shows only when there are no results and the current text is
                        // not blank; the text may have changed during the await.
                        emptyMessageStack.IsVisible = !(addresses.Any() || string.IsNullOrWhiteSpace(_currentText));
                    }
                }
                else
                {
                    emptyMessageLabel.Text = LiteralsHelper.GetLiteral("MileageExpensePage_ConnectionRequired");
                    emptyMessageStack.IsVisible = true;
                    return;
                }
            }
            else
            {
                eraseSearch.IsVisible = false;
                // Clearing the text empties the list.
                LoadGoogleMapsPlaceAddresses(null);
            }
        }

        private void LoadGoogleMapsPlaceAddresses(List<AddressInfo> addresses)
        {
            var list = new List<ExtendedPickerListModel>();

            if (addresses != null)
            {
                foreach (var address in addresses)
                {
                    var groupModel = new ExtendedPickerListModel()
                    {
                        Text = address.Address
                    };

                    list.Add(groupModel);
                }
            }

            // Each load swaps in a new collection rather than editing the old one.
            listOfOptions.ItemsSource = new ObservableCollection<ExtendedPickerListModel>(list);
        }

        void OnEraseSearchbarTapped(object sender, EventArgs e)
        {
            search.Text = "";
        }

        void OnListOfOptionsItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below deselects the row so it can be picked again; that raises
            // this event again with a null item, which this check ignores.
            if (e != null && e.SelectedItem != null)
            {
                var item = ((ExtendedPickerListModel)e.SelectedItem).Text;
                _parameters.Text = item;
                Navigation.PopAsync();
            }

            ((ListView)sender).SelectedItem = null;
        }

        async Task<bool> CheckIsNewTextTyped(string text)
        {
            // Gives the user a second to keep typing before the text is compared.
            await Task.Delay(1000);

            return text != _currentText;
        }
    }
}
