/*
 * Code-behind for a page with three report lists. It clears each list's selection after a tap,
 * adds a create-report toolbar button when the view model allows it, and resizes grid rows and
 * columns whenever sections change `IsVisible`, so hidden parts take no space. Tapping a tab
 * slides an underline to that tab's screen x position.
 */
namespace Galdetec.App.Pages {
    using System;
    using System.Linq;
    using Galdetec.App.Core;
    using Galdetec.App.Views;
    using Galdetec.App.Behaviors;
    using Galdetec.App.Components;
    using Xamarin.Forms;
    
    
    public partial class SavedReportPage : Galdetec.App.Pages.GaldetecBaseContentPage {
        
        public SavedReportPage() {
            this.InitializeComponent();
			Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");

			// Setting the selection back to null right away means no row stays highlighted, and
			// the same row can be tapped again.
			this.ReportsListView.ItemSelected += (sender, e) => { (sender as Xamarin.Forms.ListView).SelectedItem = null; };
			this.ReportsToReviewListView.ItemSelected += (sender, e) => { (sender as Xamarin.Forms.ListView).SelectedItem = null; };
			this.ApprovedReportsListView.ItemSelected += (sender, e) => { (sender as Xamarin.Forms.ListView).SelectedItem = null; };
        }

        protected override void OnAppearing()
		{
			base.OnAppearing();

			var viewModel = this.BindingContext as ViewModels.SavedReportViewModel;

			// `OnAppearing` runs each time the page is shown, so the `Any()` check stops a second
			// button being added. If `BindingContext` is not a `SavedReportViewModel`, no button
			// is added.
			if (viewModel != null && !this.ToolbarItems.Any () && viewModel.CanCreateReports)
			{
				this.ToolbarItems.Add(new ToolbarItem()
				{
					Text = Helpers.LiteralsHelper.GetLiteral("NewReportPage_Title"),
					Icon = "add.png",
                    AutomationId= "addReport",
                    StyleId = "addReport",
					Order = ToolbarItemOrder.Primary,
					Command = viewModel.NewReportCommand,
					Parent = this.Parent
				});
			}
		}

		private void OwnReports_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "IsVisible")
			{
				// When the own-reports stack is visible, the list row fills the remaining space
				// and the tabs size to their content. When it is hidden, the list row collapses to
				// zero and the tabs fill the page.
				if (((StackLayout)sender).IsVisible) {
					RowLists.Height = new GridLength (1, GridUnitType.Star);
					Tabs.Height = new GridLength (1, GridUnitType.Auto);
				} else {
					RowLists.Height = new GridLength (0);
					Tabs.Height = new GridLength (1, GridUnitType.Star);
				}
			}
		}

		private void MyReportsColumn_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsVisible")
            {
                // A hidden column gets zero width, so the visible columns share the star space
                // equally. For example, with two columns visible, each gets half.
                MyReportsColumn.Width = ((Grid) sender).IsVisible
                    ? new GridLength(1, GridUnitType.Star)
                    : new GridLength(0);
            }
        }

        void ReportsToReviewColumn_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsVisible")
            {
                ReportsToReviewColumn.Width = ((Grid)sender).IsVisible
                    ? new GridLength(1, GridUnitType.Star)
                    : new GridLength(0);
            }
        }

        void ApprovedReportsColumn_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsVisible")
            {
                ApprovedReportsColumn.Width = ((Grid)sender).IsVisible
                    ? new GridLength(1, GridUnitType.Star)
                    : new GridLength(0);
            }
        }

        private async void TapGestureRecognizer_TranslateUnderline(object sender, EventArgs e)
        {
			var visualElement = sender as VisualElement;
			(double x, double y) = Helpers.ScreenCoordinatesHelper.GetScreenCoordinates(visualElement);
            // Only x comes from the tapped element. y stays 0, so the underline moves sideways
            // over 250 ms.
            await UnderlineActiveTab.TranslateTo(x, 0, 250);
        }
    }
}
