/*
 * Drives a notifications screen with two tabs. The mailbox holds non-archived notifications whose
 * Action is not ReportToReview, and the tasks tab holds those whose Action is. LoadNotifications
 * fills both tabs from the local repository: it runs when the page appears, after an archive, and
 * when a synchronization message for notifications arrives. Refresh and activation only start a
 * synchronization, so new data reaches the list through those message subscriptions. Archiving
 * marks the stored entity and reloads, while selecting an item pushes the detail view model. A
 * notification passed through Initialize is opened once, on the next appearance, if it belongs to
 * the active profile.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdetec.App.Core;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.Helpers;
using Galdetec.App.Interfaces;
using Galdetec.App.Managers.Interfaces;
using Xamarin.Forms;
using Notification = Galdetec.App.DTO.Notification;

namespace Galdetec.App.ViewModels
{
    /// <summary>
    /// Implements IParametizableViewModel&lt;Notification&gt; so a notification can be handed in
    /// through Initialize before the page appears.
    /// </summary>
    public class NotificationsViewModel : GaldetecBaseViewModel, IParametizableViewModel<Notification>
    {
        #region Private Members
        /// <summary>
        /// RefreshCommand and OnActivated use this to synchronize notification entities. The reload
        /// happens later, in the handlers set up by Subscriptions.
        /// </summary>
        private readonly ISynchronizer _synchronizer;
        private readonly INotificationRepository _notificationRepository;
        /// <summary>
        /// LoadNotifications shows this alert whenever any unread, non-archived mailbox
        /// notification exists and hides it otherwise. Unread tasks never show it.
        /// </summary>
        private readonly INotificationsAlert _notificationsAlert; 
        private readonly IConnectivityManager _connectivityManager;

        #endregion

        #region UI Commands
        public Command ArchiveNotificationCommand
        {
            get => _archiveNotificationCommand;
            set
            {
                if (Equals(_archiveNotificationCommand, value)) return;
                _archiveNotificationCommand = value; OnPropertyChanged("ArchiveNotificationCommand");
            }
        }
        public Command OpenArchivedNotificationsCommand
        {
            get => _openArchivedNotificationsCommand;
            set
            {
                if (Equals(_openArchivedNotificationsCommand, value)) return;
                _openArchivedNotificationsCommand = value; OnPropertyChanged("OpenArchivedNotificationsCommand");
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Initialize sets this and OnAppearing reads it once. OnAppearing clears it before
        /// navigating, so a later appearance does not open the same notification again.
        /// </summary>
        private Notification _initialNotification;

        /// <summary>
        /// Holds non-archived notifications whose Action is not ReportToReview, grouped by creation
        /// day. The setter also raises EmptyMailboxNotifications, since that property is computed
        /// from this one.
        /// </summary>
        public ObservableCollection<IGrouping<DateTime, MenuItemNotification>> MailboxNotifications
        {
            get => _mailboxNotifications;
            set
            {
                if (Equals(MailboxNotifications, value)) return;
                _mailboxNotifications = value; OnPropertyChanged("EmptyMailboxNotifications"); OnPropertyChanged("MailboxNotifications");
            }
        }
       
      
        /// <summary>
        /// Counterpart of MailboxNotifications that holds only ReportToReview notifications, which
        /// make up the tasks tab.
        /// </summary>
        public ObservableCollection<IGrouping<DateTime, MenuItemNotification>> TasksNotifications
        {
            get => _tasksNotifications;
            set
            {
                if (Equals(TasksNotifications, value)) return;
                _tasksNotifications = value; OnPropertyChanged("EmptyTasksNotifications"); OnPropertyChanged("TasksNotifications");
            }
        }
        /// <summary>
        /// Setting a non-null item pushes the detail page for its notification. The navigation task
        /// is not awaited, so the setter returns before the push completes.
        /// </summary>
        public MenuItemNotification SelectedNotificationData
        {
            get => _selectedNotificationData;
            set
            {
                if (Equals(_selectedNotificationData, value)) return;
                _selectedNotificationData = value; OnPropertyChanged("SelectedNotificationData");
                if (value != null)
                    NavigateTo(value.Notification);
            }
        }
        public bool EmptyMailboxNotifications => MailboxNotifications == null || !MailboxNotifications.Any();
        public bool EmptyTasksNotifications => TasksNotifications == null || !TasksNotifications.Any();
       
        /// <summary>
        /// Tells whether any non-archived mailbox notification is unread and is recomputed on each
        /// LoadNotifications. UnreadTasksNotifications does the same for ReportToReview items.
        /// </summary>
        public bool UnreadMailboxNotifications
        {
            get => _unreadMailboxNotifications; set
            {
                if (_unreadMailboxNotifications == value) return;
                _unreadMailboxNotifications = value; OnPropertyChanged("UnreadMailboxNotifications");
            }
        }
        public bool UnreadTasksNotifications
        {
            get => _unreadTasksNotifications; set
            {
                if (_unreadTasksNotifications == value) return;
                _unreadTasksNotifications = value; OnPropertyChanged("UnreadTasksNotifications");
            }
        }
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
        /// OpenMailbox and OpenTasks switch VisibilityMailBox and VisibilityTasks as a pair, so one
        /// tab shows at a time. The constructor starts on the mailbox.
        /// </summary>
        public bool VisibilityMailBox
        {
            get => _visibilityMailBox;
            set
            {
                if (_visibilityMailBox == value) return;
                _visibilityMailBox = value; OnPropertyChanged("VisibilityMailBox");
            }
        }
        public bool VisibilityTasks
        {
            get => _visibilityTasks;
            set
            {
                if (_visibilityTasks == value) return;
                _visibilityTasks = value; OnPropertyChanged("VisibilityTasks");
            }
        }
        /// <summary>
        /// Starts false. LoadNotifications sets it to true once any task exists, and nothing in
        /// this class sets it back to false.
        /// </summary>
        public bool VisibilityTasksButton
        {
            get => _visibilityTasksButton;
            set
            {
                if (_visibilityTasksButton == value) return;
                _visibilityTasksButton = value; OnPropertyChanged("VisibilityTasksButton");
            }
        }
        /// <summary>
        /// When offline, the spinner stops at once and a toast asks the user to check the network.
        /// When online, only a synchronization starts, and IsRefreshing stays true until a
        /// finished-synchronization message for notifications reloads the list and clears it.
        /// </summary>
        public ICommand RefreshCommand => new Command(_ =>
        {
            IsRefreshing = true;
            if (!_connectivityManager.IsNetworkAvailable)
            {
                IsRefreshing = false;
                Toast(LiteralsHelper.GetLiteral("CommonResources_CheckNetwork"), ToastNotificationType.Information);
                return;
            }
            _synchronizer.Synchronize<Data.Entities.Notification>();
        });
     
        public ICommand OpenMailboxCommand
        {
            get => _openMailboxCommand;
            set
            {
                if (Equals(_openMailboxCommand, value)) return;
                _openMailboxCommand = value; OnPropertyChanged("OpenMailboxCommand");
            }
        }
        public ICommand OpenTasksCommand
        {
            get => _openTasksCommand;
            set
            {
                if (Equals(_openTasksCommand, value)) return;
                _openTasksCommand = value; OnPropertyChanged("OpenTasksCommand");
            }
        }
        #endregion

        #region Private Members
        private Command _archiveNotificationCommand;
        private Command _openArchivedNotificationsCommand;
        private ObservableCollection<IGrouping<DateTime, MenuItemNotification>> _mailboxNotifications;
        private ObservableCollection<IGrouping<DateTime, MenuItemNotification>> _tasksNotifications;
        private MenuItemNotification _selectedNotificationData;

        private DTO.Profile _userProfile;

        private bool _unreadMailboxNotifications;
        private bool _unreadTasksNotifications;
        private bool _isRefreshing;
        private bool _visibilityMailBox;
        private bool _visibilityTasks;
        private bool _visibilityTasksButton;

        private ICommand _openMailboxCommand;
        private ICommand _openTasksCommand;
        #endregion

        #region Constructor
        /// <summary>
        /// The active profile is read only here. Every later LoadNotifications therefore filters by
        /// the IdMaster of the profile that was active when this view model was built, and loads
        /// nothing if that profile was null.
        /// </summary>
        public NotificationsViewModel(ISynchronizer synchronizer, INotificationRepository notificationRepository, 
            INotificationsAlert notificationsAlert, IConnectivityManager connectivityManager, IProfileManager profileManager)
            : base(profileManager)
        {
            _synchronizer = synchronizer;
            _notificationRepository = notificationRepository;
            _notificationsAlert = notificationsAlert;
            _connectivityManager = connectivityManager;
            
            VisibilityMailBox = true;
            VisibilityTasks = false;
            VisibilityTasksButton = false;

            Subscriptions();

            ArchiveNotificationCommand = new Command(ArchiveNotification);
            OpenArchivedNotificationsCommand = new Command(OpenArchivedNotifications);
          
            OpenMailboxCommand = new Command(OpenMailbox);
            OpenTasksCommand = new Command(OpenTasks);

            _userProfile = _profileManager.GetActiveProfile();
        }
        
        /// <summary>
        /// Both handlers reload and stop the refresh spinner. The first reacts to a
        /// SynchronizationFinished message whose Group is "notification", and the second to an
        /// EntitySynchronizationFinished message for the Notification entity type. Messages for
        /// other groups or types are ignored.
        /// </summary>
        private void Subscriptions()
        {
            SubscribeToEvent<SynchronizationFinished>(msg =>
            {
                if (msg.Group != null && msg.Group == "notification")
                {
                    LoadNotifications();
                    IsRefreshing = false;
                }
            });

            SubscribeToEvent<EntitySynchronizationFinished>(msg =>
            {
                if (msg.EntityType == typeof(Data.Entities.Notification))
                {
                    LoadNotifications();
                    IsRefreshing = false;
                }
            });
        }
        #endregion

        #region Methods
        /// <summary>
        /// Opens the archived list, where this profile's archived notifications can be viewed and
        /// unarchived.
        /// </summary>
        private async void OpenArchivedNotifications()
        {
            await Navigation.PushAsync<NotificationsArchivedViewModel>();
        }

        private void OpenMailbox()
        {
            VisibilityMailBox = true; VisibilityTasks = false;
        }
        private void OpenTasks()
        {
            VisibilityMailBox = false; VisibilityTasks = true;
        }

        /// <summary>
        /// Only a MenuItemNotification that holds a notification is handled. After the pause, the
        /// stored entity is found by Id, marked archived and saved, and the reload drops it from
        /// both tabs. Because the method is async void, the command returns before the update
        /// happens.
        /// </summary>
        private async void ArchiveNotification(object notificationObject)
        {
            if (notificationObject is MenuItemNotification notification && notification.Notification != null)
            {
                // Delay animation
                await Task.Delay(500);

                var notificationToUpdate = _notificationRepository.FirstOrDefault(x => x.Id == notification.Notification.Id);
                notificationToUpdate.IsArchive = true;
                _notificationRepository.Update(notificationToUpdate);
                LoadNotifications();
            }
        }

        /// <summary>
        /// Builds both tabs for the profile's IdMaster and skips archived rows. A row goes to tasks
        /// when its Action equals ReportToReview and to the mailbox otherwise. Each list is sorted
        /// by descending Id and grouped by the calendar day of Created, so two items created on the
        /// same day at different times share one group keyed at that day's midnight. IsBusy is
        /// cleared even when nothing is loaded.
        /// </summary>
        private void LoadNotifications()
        {
            if (_notificationRepository != null && _userProfile != null)
            {
                var orderGroupedMailboxNotifications = _notificationRepository.Select(x => x.IdProfile == _userProfile.IdMaster && !x.IsArchive && !x.Action.Equals("ReportToReview") )
                    .OrderByDescending(x => x.Id)
                    .Select(x => new MenuItemNotification { Notification = x, ArchiveNotificationCommand = ArchiveNotificationCommand })
                    .GroupBy(y => y.Notification.Created.Date);

                var orderGroupedTasksNotifications = _notificationRepository.Select(x => x.IdProfile == _userProfile.IdMaster && !x.IsArchive && x.Action.Equals("ReportToReview"))
                    .OrderByDescending(x => x.Id)
                    .Select(x => new MenuItemNotification { Notification = x, ArchiveNotificationCommand = ArchiveNotificationCommand })
                    .GroupBy(y => y.Notification.Created.Date);

                MailboxNotifications = new ObservableCollection<IGrouping<DateTime, MenuItemNotification>>(orderGroupedMailboxNotifications);
                // The unread flags come from fresh queries with the same filters, not from the
                // grouped lists.
                UnreadMailboxNotifications = _notificationRepository.Select(x => x.IdProfile == _userProfile.IdMaster && !x.IsArchive && !x.Action.Equals("ReportToReview")).Any(x => !x.IsRead);
                TasksNotifications = new ObservableCollection<IGrouping<DateTime, MenuItemNotification>>(orderGroupedTasksNotifications);
                UnreadTasksNotifications = _notificationRepository.Select(x => x.IdProfile == _userProfile.IdMaster && !x.IsArchive && x.Action.Equals("ReportToReview")).Any(x => !x.IsRead);
                if (TasksNotifications.Any())
				{
                    VisibilityTasksButton = true;
                }
                OnPropertyChanged("EmptyMailBoxNotifications");
                OnPropertyChanged("EmptyTasksNotifications");

                OnPropertyChanged("MailboxNotifications");
                OnPropertyChanged("TasksNotifications");
                // The alert depends only on the mailbox condition, the same one used for
                // UnreadMailboxNotifications.
                if (_notificationRepository.Select(x => x.IdProfile == _userProfile.IdMaster && !x.IsArchive && !x.Action.Equals("ReportToReview")).Any(x => !x.IsRead))
                    _notificationsAlert.Show();
                else
                    _notificationsAlert.Hide();
            }
            IsBusy = false;
        }

        /// <summary>
        /// Only stores the notification; OnAppearing acts on it later.
        /// </summary>
        public void Initialize(Notification notification)
        {
            _initialNotification = notification;
        }

        /// <summary>
        /// Starts a notification synchronization on each activation, and its completion messages
        /// trigger the reload.
        /// </summary>
        public override void OnActivated()
        {
            base.OnActivated();
            _synchronizer.Synchronize<Data.Entities.Notification>();
        }
        
        /// <summary>
        /// The list loads first. A pending initial notification is then taken and cleared and
        /// IsBusy is raised. The detail page opens only when the notification's IdProfile matches
        /// the active profile's IdProfile; otherwise the notification is dropped.
        /// </summary>
        public override async void OnAppearing()
        {
            LoadNotifications();
            if (_initialNotification != null)
            {
                IsBusy = true;
                Notification notification = _initialNotification;
                _initialNotification = null; /// Clear variable to avoid double checking.
                if (_userProfile != null && _userProfile.IdProfile == notification.IdProfile)
                    NavigateTo(notification);
            }

            base.OnAppearing();
        }

        /// <summary>
        /// Pushes NotificationDetailViewModel with the notification as its parameter. A null
        /// notification does nothing.
        /// </summary>
        private async Task NavigateTo(Notification notification)
        {
            if (notification != null)
                await Navigation.PushAsync<NotificationDetailViewModel, Notification>(notification);
        }
        #endregion
    }
}
