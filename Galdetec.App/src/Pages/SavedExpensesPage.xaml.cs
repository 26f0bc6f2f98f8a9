/*
 * Code-behind for a saved-expenses page that keeps the floating quick-capture control clear of
 * four snackbars. Each time the page appears, it stretches the list layouts, places the control at
 * 82% of the parent's height, and subscribes to the view model's property changes. When a
 * snackbar-open property changes, the control slides up 80 units if any snackbar is open, or back
 * down otherwise.
 */
using Galdetec.App.ViewModels;
using Xamarin.Forms;

namespace Galdetec.App.Pages
{
    public partial class SavedExpensesPage : GaldetecBaseContentPage
    {
        uint _animationDuration = 200;

        public SavedExpensesPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");

            // Clearing the selection right away keeps a tapped row from staying highlighted.
            ExpensesListView.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
                return;
            };

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            ExpensesStackLayout.VerticalOptions = LayoutOptions.FillAndExpand;
            InnerExpensesStackLayout.VerticalOptions = LayoutOptions.FillAndExpand;
            ExpensesListView.VerticalOptions = LayoutOptions.FillAndExpand;
            // The height request equals the item count, so 5 items give 5. ItemsSource must be a
            // non-null IList here.
            ExpensesListView.HeightRequest = ((System.Collections.IList)ExpensesListView.ItemsSource).Count;
            RelativeLayout.SetYConstraint(quickCapture, Constraint.RelativeToParent(parent => parent.Height * 0.82));

            ((SavedExpensesViewModel)this.BindingContext).PropertyChanged -= ViewModel_PropertyChanged;
            ((SavedExpensesViewModel)this.BindingContext).PropertyChanged += ViewModel_PropertyChanged;
        }

        /// <summary>
        /// OnAppearing removes this handler before adding it, so repeated appearances attach it
        /// only once.
        /// </summary>
        void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSnackbarUploadsOpen" || e.PropertyName == "IsSnackbarBankMovementOpen"
                || e.PropertyName == "IsSnackbarPerDiemOpen" || e.PropertyName == "IsSnackbarDelegationFinishedOpen")
            {
                MoveCameraIcon();
            }
        }

        void MoveCameraIcon()
        {
            // This reads every snackbar's live state, so closing one while another is open keeps
            // the icon raised.
            if (SnackBUploads.IsOpen || SnackBBankMovement.IsOpen || SnackBPerDiem.IsOpen || SnackBDelegation.IsOpen)
            {
                PushUpCameraIcon();
                return;
            }

            PushDownCameraIcon();
        }

        void PushUpCameraIcon()
        {
            // The translation is an offset from the layout position, so 0 restores it.
            quickCapture.TranslateTo(0, -80, _animationDuration);
        }

        void PushDownCameraIcon()
        {
            quickCapture.TranslateTo(0, 0, _animationDuration);
        }


    }

}
