/*
 * Shows the end user license agreement and records the user's answer. The constructor builds Texts
 * from numbered title and body literals, reading them until both are missing. Accept needs a
 * network: it sends the acceptance to the profile service and, if that succeeds, deletes the
 * ShouldAcceptEULA secure entry, marks the profile as accepted and goes to the root page. Cancel
 * deletes the same entry, clears the logged user and also goes to the root page.
 */
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Managers;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.Service.Http.Interfaces;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels
{
    public class EndUserLicenseAgreementViewModel : GaldetecBaseViewModel
    {
        private IProfileService _profileService;
        private readonly IConnectivityManager _connectivityManager;
        private readonly ISecureManager _secureManager;

        private ICommand _acceptCommand;
        public ICommand AcceptCommand
        {
            get => _acceptCommand;
            set
            {
                if (object.Equals(_acceptCommand, value)) return;
                _acceptCommand = value;
                OnPropertyChanged(nameof(AcceptCommand));
            }
        }

        private ICommand _cancelCommand;
        public ICommand CancelCommand
        {
            get => _cancelCommand;
            set
            {
                if (object.Equals(_cancelCommand, value)) return;
                _cancelCommand = value;
                OnPropertyChanged(nameof(CancelCommand));
            }
        }

        /// <summary>
        /// Each pair holds a literal id as key and its text as value, in reading order.
        /// </summary>
        public List<KeyValuePair<string, string>> Texts = new List<KeyValuePair<string, string>>();

        public EndUserLicenseAgreementViewModel(IProfileManager profileManager, IProfileService profileService, IConnectivityManager connectivityManager, ISecureManager secureManager) : base(profileManager)
        {
            _profileService = profileService;
            _connectivityManager = connectivityManager;
            _secureManager = secureManager;

            AcceptCommand = new Command(Accept);
            CancelCommand = new Command(Cancel);
            Texts = GetEndUserLicenseText();
        }

        /// <summary>
        /// Reads Title1/Text1, then Title2/Text2 and so on. A pair where only one of the two exists
        /// adds just that one, and reading stops at the first number where both are missing. For
        /// example, with Title1, Text1 and Title2 present and nothing at number 3, the result is
        /// those three entries and the loop ends at counter 3.
        /// </summary>
        private List<KeyValuePair<string, string>> GetEndUserLicenseText()
        {
            List<KeyValuePair<string, string>> texts = new List<KeyValuePair<string, string>>();
            bool title = false;
            bool text = false;
            int counter = 1;
            do
            {
                string titleId = $"EndUserLicenseAgreementPage_Title{counter}";
                string textId = $"EndUserLicenseAgreementPage_Text{counter}";

                string titleText = LiteralsHelper.GetLiteral(titleId);
                string bodyText = LiteralsHelper.GetLiteral(textId);

                // A lookup that returns its own key counts as a missing literal.
                title = titleId != titleText;
                text = textId != bodyText;

                if (title)
                {
                    // Escaped "\n" sequences in the literal become real line breaks.
                    titleText = titleText.Replace("\\n", "\n");
                    texts.Add(new KeyValuePair<string, string>(titleId, titleText));
                }

                if (text)
                {
                    bodyText = bodyText.Replace("\\n", "\n");
                    texts.Add(new KeyValuePair<string, string>(textId, bodyText));
                }


                // Moves to the next number even after a partial pair, so a gap in only one side
                // does not stop the reading.
                counter++;
            } while (title || text);

            return texts;
        }


        public async void Accept()
        {
            if(!_connectivityManager.IsNetworkAvailable)
            {
                Toast(LiteralsHelper.GetLiteral("CommonResources_CheckNetwork"));
                return;
            }
            IsBusy = true;
            // Nothing further happens when the service reports failure.
            var response = await _profileService.PutEULAAccepted(true);
            
            if (response)
            {
                // The entry is removed only after the server confirms the acceptance.
                _secureManager.Delete("ShouldAcceptEULA");
                ProfileManager.SetEULAAccepted(true);
                Navigation.PushRootAsync();
            }
        }

        public void Cancel()
        {
            // Runs without any network check, since nothing is sent to the server.
            IsBusy = true;
            _secureManager.Delete("ShouldAcceptEULA");
            ProfileManager.CleanLogedUser();
            Navigation.PushRootAsync();
        }
    }
}
