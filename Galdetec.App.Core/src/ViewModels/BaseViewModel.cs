/*
 * Base view model for Xamarin.Forms pages, backed by an Autofac container. It passes itself to
 * Bootstrapper.InjectContainerToHost at construction and stores whatever container arrives through
 * IContainerHost.SetContainer. The messenger hub and navigation service are resolved from that
 * container on every read rather than cached. Message subscriptions added by subclasses are only
 * collected until SubscribeAll is called through the interface. View lifecycle calls are forwarded
 * to virtual hooks, and subclasses get toast, alert dialog and busy-guard helpers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure.Ioc;
using IContainer = Autofac.IContainer;
using Galdetec.App.Core.Views;
using TinyMessenger;
using Xamarin.Forms;

namespace Galdetec.App.Core.ViewModels
{
    public abstract class BaseViewModel : INotifyPropertyChanged, IContainerHost, IViewModelNavigation, IViewModelAlertNotifier, IActivationAwareViewModel, ISubscriptorViewModel
    {
        private IAlertNotifier _notifier;
        private IContainer _container;
        /// <summary>
        /// Filled by SubscribeToEvent; entries do nothing until ISubscriptorViewModel.SubscribeAll
        /// runs.
        /// </summary>
        List<ISubscriptor> _subscriptors = new List<ISubscriptor>();

        protected BaseViewModel()
        {
            // IsBusy starts true, so FromBusyContext skips every action until something sets
            // IsBusy to false.
            IsBusy = true;
            IsFirstTime = true;

            Bootstrapper.InjectContainerToHost(this);
            // The default close command resets ModalType through CloseModal; subclasses can
            // override CloseModal or replace the command.
            AcceptCloseModalCommand = new Command(CloseModal);
        }

        /// <summary>
        /// Calls Subscribe on each subscription collected so far; ones added later need another
        /// call.
        /// </summary>
        void ISubscriptorViewModel.SubscribeAll()
        {
            foreach (var sub in _subscriptors)
                sub.Subscribe();
        }

        void ISubscriptorViewModel.UnsubscribeAll()
        {
            foreach (var sub in _subscriptors)
                sub.Unsubscribe();
        }

        /// <summary>
        /// Resolved anew on each read, so it fails if no container has been set.
        /// </summary>
        protected ITinyMessengerHub Messenger
        {
            get { return GetMessenger(); }
        }
        private IViewNavigation Presenter
        {
            get { return GetViewPresenter(); }
        }
        public IViewNavigation Navigation
        {
            get { return Presenter; }
        }
        protected IContainer Container
        {
            get { return _container; }
            // Messenger, Presenter and Navigation are all resolved from the container, so a new
            // container raises change notifications for them too.
            private set
            {
                if (Equals(_container, value))
                {
                    return;
                }
                _container = value;
                OnPropertyChanged(nameof(Messenger));
                OnPropertyChanged(nameof(Presenter));
                OnPropertyChanged(nameof(Navigation));
                OnPropertyChanged(nameof(Container));
            }
        }

        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (_isBusy == value)
                {
                    return;
                }
                _isBusy = value;
                OnPropertyChanged(nameof(IsBusy));
            }
        }

        private bool _isFirstTime;
        public bool IsFirstTime
        {
            get { return _isFirstTime; }
            set
            {
                if (_isFirstTime == value)
                {
                    return;
                }
                _isFirstTime = value;
                OnPropertyChanged(nameof(IsFirstTime));
            }
        }

        public void OnViewAppearing()
        {
            OnAppearing();
        }

        public void OnViewDisappearing()
        {
            OnDisappearing();
        }

        /// <summary>
        /// Returns false unless a subclass overrides it.
        /// </summary>
        public virtual bool OnBackButtonPressed()
        {
            return false;
        }

        public virtual void OnActivated()
        {
        }

        public virtual void OnDeactivated()
        {
        }

        public virtual void OnAppearing()
        {
        }

        public virtual void OnDisappearing()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private Enum _modaltype;
        public Enum ModalType
        {
            get { return _modaltype; }
            set
            {
                if (Equals(_modaltype, value))
                {
                    return;
                }
                _modaltype = value;
                OnPropertyChanged(nameof(ModalType));
            }
        }

        private ICommand _acceptCloseModalCommand;
        public ICommand AcceptCloseModalCommand
        {
            get { return _acceptCloseModalCommand; }
            set
            {
                if (Equals(_acceptCloseModalCommand, value))
                {
                    return;
                }
                _acceptCloseModalCommand = value;
                OnPropertyChanged(nameof(AcceptCloseModalCommand));
            }
        }

        public virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler changed = PropertyChanged;

            if (changed != null)
            {
                changed(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual void CloseModal()
        {
            // Activator.CreateInstance on an enum type yields its zero value. For example, if
            // ModalType holds a value of 3, it becomes that enum's value 0. A null ModalType
            // throws here.
            var instance = Activator.CreateInstance(ModalType.GetType());
            ModalType = (Enum)instance;
        }

        void IContainerHost.SetContainer(IContainer container)
        {
            Container = container;
        }

        void IViewModelAlertNotifier.SetAlertNotifier(IAlertNotifier notifier)
        {
            _notifier = notifier;
        }

        /// <summary>
        /// Does nothing when no container is set. Duration defaults to 2.5 seconds, and title
        /// defaults to the type name in upper case, so Info gives INFO.
        /// </summary>
        public void Toast(string message, ToastNotificationType type = ToastNotificationType.Info, string title = null, Task task = null, double? duration = null)
        {
            if (Container != null)
            {
                duration = duration ?? 2.5;

                var notifier = Container.Resolve<IToastNotifier>();
                if (notifier == null)
                    return;

                if (task != null)
                {
                    // The caller's task is wrapped in a new, unstarted Task that runs it
                    // synchronously, so the task passed in must not have been started yet.
                    notifier.Notify(type,
                        title ?? type.ToString().ToUpper(),
                        message,
                        TimeSpan.FromSeconds(duration.Value),
                        null,
                        new Task(() =>
                        {
                            task.RunSynchronously();
                        }));
                }
                else
                {
                    notifier.Notify(type,
                        title ?? type.ToString().ToUpper(),
                        message,
                        TimeSpan.FromSeconds(duration.Value),
                        null,
                        null);
                }
            }
        }

        /// <summary>
        /// Runs the action only when not already busy. IsBusy is cleared in finally, even when the
        /// action throws; a skipped call leaves it as it was.
        /// </summary>
        protected async Task FromBusyContext(Func<Task> action)
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                await action();
            }
            finally
            { IsBusy = false; }
        }

        /// <summary>
        /// Needs SetAlertNotifier to have run first; otherwise it throws instead of silently
        /// skipping the dialog.
        /// </summary>
        protected async Task<bool> ShowNotification(string title,string description, string accept, string cancel = null)
        {
            if (_notifier == null)
            {
                throw new InvalidOperationException("The page must inherit from BaseContentPage and the view model from BaseViewModel to allow alert notifications");
            }
            return await _notifier.ShowNotification(title, description, accept, cancel);
        }

        #region Messenger

        /// <summary>
        /// Messenger is read when this call is made, so the container must already be set. The
        /// subscription is only stored, not attached.
        /// </summary>
        protected void SubscribeToEvent<TMessage>(Action<TMessage> action)
            where TMessage : class, ITinyMessage

            => _subscriptors.Add(new Subscriptor<TMessage>(Messenger, action));


        #endregion

        /// <summary>
        /// Virtual so a subclass can supply the hub without going through the container.
        /// </summary>
        protected virtual ITinyMessengerHub GetMessenger()
        {
            return Container.Resolve<ITinyMessengerHub>();
        }

        protected virtual IViewNavigation GetViewPresenter()
        {
            return Container.Resolve<IViewNavigation>();
        }

    }
}
