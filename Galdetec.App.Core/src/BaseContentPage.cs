/*
 * Base page that connects Xamarin.Forms lifecycle events to its binding context, checking which
 * view model interfaces it implements. When the binding context changes, the page registers itself
 * as the view model's alert notifier. On appearing, it subscribes first, waits 350 ms, calls
 * OnViewAppearing and then clears IsBusy. On disappearing, it notifies the view model before
 * unsubscribing, which is the reverse of that order. Back-button handling and alert dialogs are
 * also routed between page and view model.
 */
using System;
using System.Threading.Tasks;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Core
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class BaseContentPage : ContentPage, IAlertNotifier
    {
        public BaseContentPage()
        {
            // The platform-specific call only takes effect on iOS, where it keeps content inside
            // the safe area.
            this.SetUseSafeArea(true);

            this.BackgroundColor = Color.White;
        }

        private Action _customBackButtonAction;
        public Action CustomBackButtonAction
        {
            get => _customBackButtonAction;
            set
            {
                // Reference or Equals comparison, so assigning the same delegate raises no
                // PropertyChanged.
                if (object.Equals(_customBackButtonAction, value))
                {
                    return;
                }
                _customBackButtonAction = value;
                OnPropertyChanged(nameof(CustomBackButtonAction));
            }
        }

        /// <summary>
        /// Defaults to false with one-way binding; the setter returns early when the value is
        /// unchanged.
        /// </summary>
        public static readonly BindableProperty EnableBackButtonOverrideProperty = BindableProperty.Create("EnableBackButtonOverride", typeof(bool), typeof(BaseContentPage), false, BindingMode.OneWay);
        public bool EnableBackButtonOverride
        {
            get => (bool)GetValue(EnableBackButtonOverrideProperty);
            set
            {
                if (EnableBackButtonOverride == value)
                {
                    return;
                }
                SetValue(EnableBackButtonOverrideProperty, value);
                OnPropertyChanged(nameof(EnableBackButtonOverride));
            }
        }

        public void SetUseSafeArea(bool safeArea)
        {
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), safeArea);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // View models without this interface get no notifier, so alerts from them cannot reach
            // this page.
            if (BindingContext is IViewModelAlertNotifier notifier)
            {
                notifier.SetAlertNotifier(this);
            }
        }

        protected override async void OnAppearing()
        {
            {
                // Subscribing before the delay means messages published during the 350 ms wait are
                // already delivered to the view model.
                if (BindingContext is ISubscriptorViewModel subscriptorVm)
                {
                    subscriptorVm.SubscribeAll();
                }
            }

            var vm = BindingContext as IViewModelNavigation;
            if (vm != null)
            {
                try
                {
                    await Task.Delay(350);

                    vm.OnViewAppearing();
                }
                finally
                { 
                    // Runs even if the delay or OnViewAppearing throws, so the view model never
                    // stays busy after the page appears.
                    vm.IsBusy = false;
                }
            }
        }

        protected override void OnDisappearing()
        {
            // Disappearing is reported while subscriptions are still active; they are removed only
            // afterwards.
            if (BindingContext is IViewModelNavigation vm)
            {
                vm.OnViewDisappearing();
            }


            if (BindingContext is ISubscriptorViewModel subscriptorVm)
            {
                subscriptorVm.UnsubscribeAll();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (BindingContext is IViewModelNavigation vm)
            {
                // The view model's return value replaces the default behaviour, so returning true
                // marks the press as handled.
                return vm.OnBackButtonPressed();
            }

            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// A null cancel shows a single-button alert; with only an accept choice, the result is
        /// always true.
        /// </summary>
        async Task<bool> IAlertNotifier.ShowNotification(string title, string description, string accept, string cancel)
        {
            if(cancel != null)
            {
                return await base.DisplayAlert(title, description, accept, cancel);
            }
            else
            {
                await base.DisplayAlert(title, description, accept);
                return true;
            }
        }
    }
}
