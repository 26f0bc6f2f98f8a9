/*
 * Code-behind for a Xamarin.Forms page with two lists of advances and a tab strip. The constructor
 * stops list rows from staying highlighted, and OnAppearing adds a toolbar button bound to the
 * view model's new-advance command. Property-changed handlers resize grid rows and columns to
 * follow the visibility of the elements that raise them, and a tap handler slides the underline
 * under the tapped tab.
 */
using Galdetec.App.Behaviors;
using Galdetec.App.Helpers;
using Galdetec.App.ViewModels;
using Xamarin.Forms;
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Essentials;

namespace Galdetec.App.Pages
{
    public partial class SavedAdvancePage
    {
        public SavedAdvancePage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            // Clearing SelectedItem here raises ItemSelected once more with no item, which only
            // sets null again, so taps never leave a row selected.
            ActiveAdvancesListView.ItemSelected += (sender, e) =>
            {
                ((ListView) sender).SelectedItem = null;
            };
            LiquidatedAdvancesListView.ItemSelected += (sender, e) =>
            {
                ((ListView) sender).SelectedItem = null;
            };
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // With any other binding context, no toolbar item is added.
            if (!(BindingContext is SavedAdvanceViewModel viewModel))
                return;

            var canCreateAdvances = viewModel.CanCreateAdvances;

            // The Any check keeps the button from being added again each time the page reappears,
            // but it also skips the button if any other item is already present.
            if (!ToolbarItems.Any() && canCreateAdvances)
                ToolbarItems.Add(new ToolbarItem()
                {
                    Text =  LiteralsHelper.GetLiteral("NewAdvancePage_Title"),
                    Icon = "add_all.png",
                    Order = ToolbarItemOrder.Primary,
                    Command = viewModel.NewAdvanceCommand,
                    Parent = Parent
                });
        }

        private void OwnAdvances_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(VisualElement.IsVisible))
                return;

            var stackLayout = (StackLayout) sender;
            // When visible, the lists row takes the remaining height and the tabs row fits its
            // content; when hidden, the lists row collapses to zero and the tabs row fills the
            // page.
            switch (stackLayout.IsVisible)
            {
                case true:
                    RowLists.Height = new GridLength(1, GridUnitType.Star);
                    Tabs.Height = new GridLength(1, GridUnitType.Auto);
                    break;
                case false:
                    RowLists.Height = new GridLength(0);
                    Tabs.Height = new GridLength(1, GridUnitType.Star);
                    break;
            }
        }

        private void ActiveAdvancesColumn_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName != nameof(VisualElement.IsVisible))
                return;
            
            var grid = (Grid) sender;
            // Both columns use 1 star when shown, so two visible columns split the width evenly,
            // and a hidden one takes no space.
            ActiveAdvancesColumn.Width = grid.IsVisible
                    ? new GridLength(1, GridUnitType.Star)
                    : new GridLength(0);
        }
        
        private void LiquidatedAdvancesColumn_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName != nameof(VisualElement.IsVisible))
                return;
            
            var grid = (Grid) sender;
            LiquidatedAdvancesColumn.Width = grid.IsVisible
                    ? new GridLength(1, GridUnitType.Star)
                    : new GridLength(0);
        }

        private async void TapGestureRecognizer_TranslateUnderline(object sender, EventArgs e)
        {
            // Only Item1 of the helper's result is used, as the horizontal offset, and the
            // underline keeps its vertical position.
            var underlineAdvanceWidth = ScreenCoordinatesHelper.GetScreenCoordinates((VisualElement) sender);
            await UnderlineActiveTab.TranslateTo(underlineAdvanceWidth.Item1, 0);
        }
    }
}
