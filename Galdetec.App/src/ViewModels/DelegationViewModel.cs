/*
 * Lists the users the logged profile can act on behalf of, filters that list as the user types,
 * and switches the session to the chosen user. OnAppearing reads the logged profile and loads the
 * list. Changes to Text drive either Search or a full reload, and both go through LoadDelegators,
 * which rebuilds UsersToDelegate from the delegation manager. Picking an entry through
 * SelectedDelegatedUser starts AccesToAccount, which impersonates that user and opens first
 * synchronization. LoadDelegators reads LoggedProfile.IdProfile, so OnAppearing has to run before
 * any search or clear.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdetec.App.Core.Connectivity;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using Galdetec.App.DTO;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Resources;
using Rg.Plugins.Popup.Services;
using Device = Xamarin.Forms.Device;

namespace Galdetec.App.ViewModels
{
    public class DelegationViewModel : GaldetecBaseViewModel
    {
        readonly IConnectivityManager _connectivityManager;
        readonly IDelegationManager _delegationManager;
        /// <summary>
        /// A non-empty text shorter than this leaves the current list unchanged. For example, "AB"
        /// triggers nothing and "ABC" runs a search.
        /// </summary>
        const int MinCharsBeforeSearching = 3;
        private ICommand _searchCommand;

        /// <summary>
        /// Set while an impersonation is in progress so further taps return at once. In the code
        /// shown it is reset only on the path where access is refused.
        /// </summary>
        private bool _accessingToAccount;
        public ICommand SearchCommand
        {
            get { return _searchCommand; }
            set
            {
                if (object.Equals(_searchCommand, value)) return;
                _searchCommand = value;
                OnPropertyChanged(nameof(SearchCommand));
            }
        }

        private ICommand _cleanTextCommand;
        public ICommand CleanTextCommand {
            get => _cleanTextCommand;
            set
            {
                if (object.Equals(_cleanTextCommand, value)) return;
                _cleanTextCommand = value;
                OnPropertyChanged(nameof(CleanTextCommand));
            }
        }

        private Profile _loggedProfile;
        private Profile LoggedProfile
        {
            get { return _loggedProfile; }
            set
            {
                if (object.Equals(_loggedProfile, value)) return;
                _loggedProfile = value;
                OnPropertyChanged(nameof(LoggedProfile));
            }
        }

        private bool _hasSomeCrossDelegation;
        public bool HasSomeCrossDelegation
        {
            get => _hasSomeCrossDelegation;
            set
            {
                if (_hasSomeCrossDelegation == value) return;
                _hasSomeCrossDelegation = value;
                OnPropertyChanged(nameof(HasSomeCrossDelegation));
            }
        }

        /// <summary>
        /// Has no backing field, so the Text setter raises its change notification directly.
        /// </summary>
        public bool EraseTextVisibility => !string.IsNullOrEmpty(Text);

        private ObservableCollection<ImpersonatedUserItemList> _usersToDelegate;
        public ObservableCollection<ImpersonatedUserItemList> UsersToDelegate
        {
            get
            {
                return _usersToDelegate;
            }
            set
            {
                if (object.Equals(UsersToDelegate, value)) return;
                _usersToDelegate = value;
                OnPropertyChanged(nameof(UsersToDelegate));
            }
        }

        private ImpersonatedUserItemList _selectedDelegatedUser;
        public ImpersonatedUserItemList SelectedDelegatedUser
        {
            get { return _selectedDelegatedUser; }
            set
            {
                // Without a network the selection is dropped back to null and a toast is shown, so
                // no row stays highlighted.
                if (object.Equals(_selectedDelegatedUser, value)) return;

                if (_connectivityManager.IsNetworkAvailable)
                {
                    _selectedDelegatedUser = value;
                    OnPropertyChanged(nameof(SelectedDelegatedUser));

                    if (_selectedDelegatedUser != null)
                    {
                        // Closes any open popups before the selection is acted on.
                        if (PopupNavigation.Instance.PopupStack.Count > 0)
                            PopupNavigation.Instance.PopAllAsync();

                        // Disabled rows are the "has more items" marker added by LoadDelegators.
                        // Picking one clears the selection instead of impersonating.
                        if (_selectedDelegatedUser.IsDisabled)
                        {
                            _selectedDelegatedUser = null;
                            OnPropertyChanged(nameof(SelectedDelegatedUser));
                            return;
                        }

                        // Starts the account switch. The setter does not wait for it to finish.
                        AccesToAccount(_selectedDelegatedUser);
                    }
                }
                else
                {
                    _selectedDelegatedUser = null;
                    OnPropertyChanged(nameof(SelectedDelegatedUser));
                    Toast(AppResources.CommonResources_CheckNetwork);
                }
            }
        }

        private string _text;
        public string Text
        {
            get { return _text; }
            set
            {
                // The ordinal comparison treats a change in letter case as a change, so "abc" to
                // "ABC" runs the logic below again.
                if (String.Equals(_text, value, StringComparison.Ordinal))
                    return;

                _text = value;
                OnPropertyChanged(nameof(EraseTextVisibility));

                // With three or more characters the text is searched in upper case, an empty text
                // reloads the unfiltered list, and one or two characters do nothing. For example,
                // typing "a", "ab", "abc" runs a single search with "ABC".
                if (Text.Length >= MinCharsBeforeSearching)
                    SearchCommand.Execute(Text.ToUpper());
                else if (Text.Length == 0)
                    LoadDelegators();

                // Text is notified only after the search or reload has replaced UsersToDelegate.
                OnPropertyChanged(nameof(Text));
            }
        }

        public DelegationViewModel(IProfileManager profileManager,
            IDelegationManager delegationManager,
            IConnectivityManager connectivityManager):
            base(profileManager)
        {
            _delegationManager = delegationManager;
            _connectivityManager = connectivityManager;
            SearchCommand = new Command<string>(Search);
            CleanTextCommand = new Command(CleanText);
        }

        void CleanText()
        {
            // If Text was already empty, the setter returns early without reloading. The explicit
            // reload below makes clearing always refresh the list.
            Text = string.Empty;
            LoadDelegators();
        }

        void Search(string filter = null)
        {
            LoadDelegators(filter);
        }

        public override void OnAppearing()
        {
            // The profile has to be set before LoadDelegators, which passes its IdProfile to the
            // manager.
            LoggedProfile = ProfileManager.GetLogedProfile();
            LoadDelegators();
            base.OnAppearing();
        }

        void LoadDelegators(string filter = null)
        {
            var delegable = _delegationManager.GetUsersToDelegate(LoggedProfile.IdProfile, filter);
            var selected = _delegationManager.GetDelegatedUser();

            // Removes the user currently delegated to, so that user cannot be picked again.
            if (selected != null)
                delegable.Remove(delegable.FirstOrDefault(x => x.ImpersonatedUserId == selected.ImpersonatedUserId));

            // Read from the source items, because the mapped rows copy only id, company and name.
            HasSomeCrossDelegation = delegable.Any(x => x.IsCrossEnvironmentDelegation);

            // Real users are always enabled rows, ordered by Name.
            var orderdedUsers = delegable.Select(x => new ImpersonatedUserItemList {
                ImpersonatedUserId = x.ImpersonatedUserId,
                CompanyName = x.CompanyName,
                Name = x.Name,
                IsDisabled = false})
                .OrderBy(x => x.Name);

            // The marker row appended next has no id and IsDisabled true, so the
            // SelectedDelegatedUser setter ignores it.
            UsersToDelegate = new ObservableCollection<ImpersonatedUserItemList>(orderdedUsers);

            // Show "Load more elements"
            if (_delegationManager.FilteredResultHasMoreUsersToDelegate(LoggedProfile.IdProfile, filter))
                UsersToDelegate.Add(new ImpersonatedUserItemList { Name = LiteralsHelper.GetLiteral("AutoCompletePage_HasMoreItems"), IsDisabled = true});

        }

        /// <summary>
        /// Saves the notification setting and unsubscribes before switching. SetImpersonatedUser
        /// returns a nullable bool: null means access was refused, so the delegation is cleared and
        /// a toast is shown. True or false chooses the first-time or the repeat delegated first
        /// synchronization. On success, IsBusy and the guard flag are left set while navigation
        /// moves on.
        /// </summary>
        async Task AccesToAccount(ImpersonatedUserItemList userAccount)
        {
            if (_accessingToAccount) return;
            IsBusy = true;

            _accessingToAccount = true;
            Analytics.TrackEvent("App - Menu - TapUserToDelegate");

            // Records whether notifications were enabled before unsubscribing from them.
            ProfileManager.SaveNotificationsEnabledBeforeImpersonation();
            ProfileManager.UnSubscribeNotifications();

            var isFirstLogin = await ProfileManager.SetImpersonatedUser(userAccount.ImpersonatedUserId);
            if (!isFirstLogin.HasValue)
            {
                ProfileManager.CleanUserDelegated();
                // Writes the backing field directly, so no change notification is raised here.
                _selectedDelegatedUser = null;
                Toast(LiteralsHelper.GetLiteral("MenuPage_CannotBeAccessed"));
                _accessingToAccount = false;
                IsBusy = false;
                return;
            }

            //Go to First sync page
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Runs on the main thread because it navigates. For example, isFirstLogin true
                // gives DelegatedUserFirstTime and false gives DelegatedUser.
                await Navigation.PushAsync<FirstSynchronizationViewModel, Galdetec.App.ViewModels.NavigationParameters.FirstSynchronizationParameters>(new Galdetec.App.ViewModels.NavigationParameters.FirstSynchronizationParameters { FirstSynchronizationType = isFirstLogin.Value ? Galdetec.App.ViewModels.NavigationParameters.FirstSynchronizationType.DelegatedUserFirstTime : Galdetec.App.ViewModels.NavigationParameters.FirstSynchronizationType.DelegatedUser });
            });
        }
    }
}
