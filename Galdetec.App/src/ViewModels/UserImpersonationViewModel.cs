/*
 * Lists the accounts the logged profile can act on behalf of, and switches account when one is
 * selected. OnActivated uses the users passed in the navigation parameters when there are any.
 * Otherwise it loads from the repository, filtering by the logged profile's IdMaster. Selecting a
 * user saves the notification state, unsubscribes, sets the impersonated user and pushes a full
 * first synchronization. AccesWithYourAccountCommand restores that saved state, clears the
 * delegated user and pushes the same synchronization.
 */
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels.NavigationParameters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels
{
    public class UserImpersonationViewModel : GaldetecBaseViewModel, IParametizableViewModel<UserImpersonationParameters>
    {
        private readonly IImpersonatedUserRepository _userDelegateRepository;

        private List<ImpersonatedUser> _impersonationUsers;
        public List<ImpersonatedUser> ImpersonationUsers
        {
            get => _impersonationUsers;
            set
            {
                // List equality is by reference, so assigning a new list always notifies, even
                // when its contents match.
                if (Equals(ImpersonationUsers, value))
                    return;
                _impersonationUsers = value;
                OnPropertyChanged();
            }
        }

        private ImpersonatedUser _selectedImpersonatedUser;
        public ImpersonatedUser SelectedImpersonatedUser
        {
            get => _selectedImpersonatedUser;
            set
            {
                // The change is notified before the account switch starts, so the view shows the
                // selection first.
                if (Equals(_selectedImpersonatedUser, value))
                    return;
                _selectedImpersonatedUser = value;
                OnPropertyChanged();

                // Setting the selection to null only clears it and does not switch accounts.
                if (_selectedImpersonatedUser != null)
                {
                    AccesWithAnotherAccount(value);
                }
            }
        }

        private UserImpersonationParameters _userImpersonationParameters;

        public UserImpersonationParameters UserImpersonationParameters
        {
            get => _userImpersonationParameters;
            set
            {
                if (Equals(_userImpersonationParameters, value))
                    return;
                _userImpersonationParameters = value;
                OnPropertyChanged();
            }
        }

        private ICommand _accesWithYourAccountCommand;
        public ICommand AccesWithYourAccountCommand
        {
            get => _accesWithYourAccountCommand;
            set
            {
                if (Equals(_accesWithYourAccountCommand, value))
                    return;
                _accesWithYourAccountCommand = value;
                OnPropertyChanged();
            }
        }

        public UserImpersonationViewModel(IImpersonatedUserRepository userDelegateRepository, IProfileManager profileManager) : base(profileManager)
        {
            _userDelegateRepository = userDelegateRepository;
            // The lambda returns the task from AccesWithYourAccount, which runs until its first
            // await and then continues on its own.
            AccesWithYourAccountCommand = new Command(() => AccesWithYourAccount());
            ImpersonationUsers = new List<ImpersonatedUser>();
            // The handlers registered here have empty bodies, so both synchronization events are
            // received but cause no change.
            Subscriptions();
        }

        private void Subscriptions()
        {
            SubscribeToEvent<EntitySynchronizationFinished>(msg => { });

            SubscribeToEvent<SynchronizationFinished>(msg => { });
        }

        public override void OnActivated()
        {
            // When parameters are set, their ImpersonationUsers must not be null, because Any is
            // called on it directly.
            if (UserImpersonationParameters != null && UserImpersonationParameters.ImpersonationUsers.Any())
            {
                // A fresh list is filled before it is assigned so the setter sees a new instance and
                // notifies with the complete contents.
                ImpersonationUsers = new List<ImpersonatedUser>(UserImpersonationParameters.ImpersonationUsers);
            }
            else
            {
                // Runs when no parameters were passed or their list is empty, so an empty list
                // passed in still falls back to the repository.
                LoadData();
            }
        }

        public void Initialize(UserImpersonationParameters parameters)
        {
            UserImpersonationParameters = parameters;
        }

        private void LoadData()
        {
            // Uses the logged profile, not the active one, so the list is based on the account
            // that signed in.
            var logedProfile = ProfileManager.GetLogedProfile();

            // With no logged profile the current list is left unchanged. After construction that
            // is an empty list.
            if (logedProfile != null)
            {
                var impersonationUsers = _userDelegateRepository.Select(i => i.IdProfile == logedProfile.IdMaster);
                ImpersonationUsers = new List<ImpersonatedUser>(impersonationUsers);
            }
        }

        private async Task AccesWithYourAccount()
        {
            // Reads the state saved in AccesWithAnotherAccount and applies it back before the
            // delegated user is cleared.
            var wereNotificationsEnabledBeforeImpersonation = ProfileManager.WereNotificationsEnabledBeforeImpersonation();
            ProfileManager.SetNotificationsStatus(wereNotificationsEnabledBeforeImpersonation);
            ProfileManager.CleanUserDelegated();
            // Both account paths finish by pushing a SynchronizeAll first synchronization for the
            // account now in use.
            await Navigation.PushAsync<FirstSynchronizationViewModel, FirstSynchronizationParameters>(
                new FirstSynchronizationParameters()
                {
                    FirstSynchronizationType = FirstSynchronizationType.SynchronizeAll
                });
        }

        private async Task AccesWithAnotherAccount(ImpersonatedUser userAccount)
        {
            // The current notification state is saved before unsubscribing, so
            // AccesWithYourAccount can restore it later.
            ProfileManager.SaveNotificationsEnabledBeforeImpersonation();
            ProfileManager.UnSubscribeNotifications();
            // Navigation waits until the impersonated user is set, so the synchronization starts
            // for the chosen account.
            await ProfileManager.SetImpersonatedUser(userAccount.ImpersonatedUserId);
            await Navigation.PushAsync<FirstSynchronizationViewModel, FirstSynchronizationParameters>(
                new FirstSynchronizationParameters()
                {
                    FirstSynchronizationType = FirstSynchronizationType.SynchronizeAll
                });
        }        
    }
}
