/*
 * Lists the active profile's archived notifications, grouped by the day they were created, and
 * lets each one be unarchived or opened. LoadNotifications reads them from the local repository
 * when the page appears, on pull to refresh and after an unarchive. Every list item carries
 * ArchiveNotificationCommand, which here runs UnarchiveNotification. Selecting an item pushes the
 * archived detail view model with that notification.
 */
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.Managers.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Notification = Galdetec.App.DTO.Notification;

namespace Galdetec.App.ViewModels
{
    public class NotificationsArchivedViewModel : GaldetecBaseViewModel
    {
        #region Members
        private readonly INotificationRepository _notificationRepository;
        #endregion

        #region Properties
        /// <summary>
        /// This command is handed to every list item, and the constructor points it at
        /// UnarchiveNotification.
        /// </summary>
        public Command ArchiveNotificationCommand
        {
            get => _archiveNotificationCommand;
            set
            {
                if (Equals(_archiveNotificationCommand, value)) return;
                _archiveNotificationCommand = value; OnPropertyChanged("ArchiveNotificationCommand");
            }
        }
        /// <summary>
        /// Holds archived notifications grouped by creation day. The setter also raises
        /// EmptyNotification, because that property is computed from this collection.
        /// </summary>
        public ObservableCollection<IGrouping<DateTime, MenuItemNotification>> NotificationsData
        {
            get => _notificationsData;
            set
            {
                if (Equals(NotificationsData, value)) return;
                _notificationsData = value; OnPropertyChanged("EmptyNotification"); OnPropertyChanged("NotificationsData");
            }
        }
        /// <summary>
        /// A non-null selection opens the archived detail page. The navigation task is started
        /// without being awaited, so the setter returns before the push completes.
        /// </summary>
        public MenuItemNotification SelectedNotificationData
        {
            get => _selectedNotificationData;
            set
            {
                if (Equals(_selectedNotificationData, value)) return;
                _selectedNotificationData = value; OnPropertyChanged("SelectedNotificationData");
                if (_selectedNotificationData != null)
                    NavigateTo(value.Notification);
            }
        }
        /// <summary>
        /// True before the first load, and also when the profile has no archived notifications.
        /// </summary>
        public bool EmptyNotification => NotificationsData == null || !NotificationsData.Any();
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                if (_isRefreshing == value) return;
                _isRefreshing = value; OnPropertyChanged("IsRefreshing");
            }
        }
        /// <summary>
        /// Pull to refresh: archiving is kept locally, so the list is read again and the spinner
        /// stopped.
        /// </summary>
        public ICommand RefreshCommand => new Command(() =>
        {
            IsRefreshing = true;
            LoadNotifications();
            IsRefreshing = false;
        });
        #endregion

        #region Members
        private Command _archiveNotificationCommand;
        private ObservableCollection<IGrouping<DateTime, MenuItemNotification>> _notificationsData;
        private MenuItemNotification _selectedNotificationData;
        private bool _isRefreshing;
        private DTO.Profile _userProfile;
        #endregion

        #region Constructor
        public NotificationsArchivedViewModel(INotificationRepository notificationRepository, IProfileManager profileManager) : base(profileManager)
        {
            _notificationRepository = notificationRepository;
            ArchiveNotificationCommand = new Command(UnarchiveNotification);
        }

        /// <summary>
        /// Reloads before the base call, so notifications archived elsewhere since the last visit
        /// show up.
        /// </summary>
        public override void OnAppearing()
        {
            LoadNotifications();
            base.OnAppearing();
        }
        #endregion

        #region Methods
        /// <summary>
        /// The profile is read again on each load. Only rows with IsArchive set and IdProfile equal
        /// to the profile's IdMaster are kept, sorted by descending Id and grouped by the calendar
        /// day of Created. For example, Ids 9 and 8 created on the same day at different times land
        /// in one group keyed at that day's midnight. IsFirstTime is cleared even when there is no
        /// repository.
        /// </summary>
        private void LoadNotifications()
        {
            _userProfile = _profileManager.GetActiveProfile();
            if (_notificationRepository != null)
            {
                var orderGroupedNotifications = _notificationRepository.Select(x => x.IdProfile == _userProfile.IdMaster && x.IsArchive)
                    .OrderByDescending(x => x.Id)
                    .Select(x => new MenuItemNotification { Notification = x, ArchiveNotificationCommand = ArchiveNotificationCommand })
                    .GroupBy(y => y.Notification.Created.Date);
                NotificationsData = new ObservableCollection<IGrouping<DateTime, MenuItemNotification>>(orderGroupedNotifications);
                OnPropertyChanged("EmptyNotification"); OnPropertyChanged("NotificationsData");
            }
            IsFirstTime = false;
        }
        /// <summary>
        /// Pushes NotificationArchivedDetailViewModel with the notification as its parameter. A
        /// null notification does nothing.
        /// </summary>
        private async Task NavigateTo(Notification notification)
        {
            if (notification != null)
                await Navigation.PushAsync<NotificationArchivedDetailViewModel, Notification>(notification);
        }
        /// <summary>
        /// Only a MenuItemNotification that holds a notification is handled. The stored row is
        /// found by Id, its IsArchive flag is cleared and saved, and the reload then removes it
        /// from this list.
        /// </summary>
        private void UnarchiveNotification(object notificationObject)
        {
            if (notificationObject is MenuItemNotification notification && notification.Notification != null)
            {
                var notificationToUpdate = _notificationRepository.FirstOrDefault(x => x.Id == notification.Notification.Id);
                notificationToUpdate.IsArchive = false;
                 _notificationRepository.Update(notificationToUpdate);
                LoadNotifications();
            }
        }
        #endregion
    }
}
