/*
 * Shows the payment-type filters of a bound ExpenseFilters object as removable rows and lets the
 * user clear one filter or all of them. Whenever FiltersSelected changes, OnPropertyChanged turns
 * each payment-type filter into a FilterToShow, empties FiltersSelectedStackLayout and adds one
 * row per filter through AddFilterToShow. It then hides the whole view unless a filter object
 * exists and reports HasFiltersSelected. Tapping a row's close icon runs that object's
 * CleanPaymentTypeCommand with the row's id. Tapping CleanAllFiltersImage swaps in a new
 * ExpenseFilters and sends a "RefreshSavedExpensesList" message.
 */
using Galdetec.App.Filters;
using Galdetec.App.Managers.Interfaces;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Components
{
       [XamlCompilation(XamlCompilationOptions.Compile)]
        public partial class ExpenseFiltersArea : ContentView
    {
        /// <summary>
        /// Binds two-way, so a value replaced inside the control, as clear-all does, flows back to
        /// the bound source; the default value is null.
        /// </summary>
        public static readonly BindableProperty FiltersSelectedProperty =
            BindableProperty.Create("FiltersSelected", typeof(ExpenseFilters), typeof(ExpenseFiltersArea), default(ExpenseFilters), BindingMode.TwoWay);

        public ExpenseFilters FiltersSelected
        {
            get { return (ExpenseFilters)GetValue(FiltersSelectedProperty); }
            set
            {
                // Assigning an equal object changes nothing and triggers no rebuild.
                if (Equals(FiltersSelected, value)) return;
                SetValue(FiltersSelectedProperty, value);
                OnPropertyChanged("FiltersSelected");
            }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only this property rebuilds the rows; any other property change, such as
            // CleanAllFiltersCommand, just reaches the base class.
            if (propertyName == FiltersSelectedProperty.PropertyName)
            {
                var filterToShow = new List<FilterToShow>();

                // FiltersSelected may be null here, since the property's default value is null.
                if (FiltersSelected != null)
                foreach (var filter in FiltersSelected.PaymentTypeFilters)
                {
                    filterToShow.Add(
                        new FilterToShow()
                        {
                            Id = filter.ItemId,
                            FilterName = filter.ItemName,
                        });
                }

                // Old rows are removed first so rows from a previous filter set do not stay on
                // screen.
                FiltersSelectedStackLayout.Children.Clear();

                foreach (var filter in filterToShow)
                {
                    AddFilterToShow(this, filter);
                }

                // A null filter object hides the view as well as one with nothing selected.
                IsVisible = FiltersSelected != null && FiltersSelected.HasFiltersSelected;
            }
        }

        ICommand cleanAllFiltersCommand;

        public ICommand CleanAllFiltersCommand
        {
            set
            {
                if (Equals(cleanAllFiltersCommand, value))
                    return;

                cleanAllFiltersCommand = value;
                OnPropertyChanged("CleanAllFiltersCommand");
            }

            get
            {
                return cleanAllFiltersCommand;
            }
        }

        /// <summary>
        /// Builds one white row, 35 high, with the filter name on the left and a 35-wide tappable
        /// area holding a 20 by 20 close image on the right.
        /// </summary>
        void AddFilterToShow(ExpenseFiltersArea control, FilterToShow filterToShow)
        {

            StackLayout layout = new StackLayout
            {
                Padding = new Thickness(10, 0, 0, 0),
                BackgroundColor = Color.FromHex("#FFFFFF"),
                HeightRequest = 35,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                Spacing = 0
            };

            var label = new Label
            {
                Style = (Style)Application.Current.Resources["E3.4"],
                Text = filterToShow.FilterName,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            var iconCloseGrid = new StackLayout
            {
                WidthRequest = 35,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };

            var tapGestureRecognizer = new TapGestureRecognizer();
            // The handler captures this row's filterToShow, so each icon removes its own id. It
            // reads FiltersSelected when tapped, so it uses whichever filter object is current
            // then.
            tapGestureRecognizer.Tapped += (s, e) => 
            {
                FiltersSelected.CleanPaymentTypeCommand.Execute(filterToShow.Id);
            };
            iconCloseGrid.GestureRecognizers.Add(tapGestureRecognizer);

            var iconClose = new Image
            {
                Source = "fail_expenses.png",
                WidthRequest = 20,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };


            iconCloseGrid.Children.Add(iconClose);


            layout.Children.Add(label);
            layout.Children.Add(iconCloseGrid);


            // Rows are appended in the same order as PaymentTypeFilters.
            control.FiltersSelectedStackLayout.Children.Add(layout);
            
        }

        public ExpenseFiltersArea()
        {
            InitializeComponent();

            // Removes any recognizers already on the image, so only the one added below handles
            // taps.
            CleanAllFiltersImage.GestureRecognizers.Clear();

            var cleanAllFiltersImageTapGesture = new TapGestureRecognizer();
            cleanAllFiltersImageTapGesture.Tapped += (object sender, System.EventArgs e) =>
            {
                // Going through the setter rebuilds the rows and, with the two-way binding, hands
                // the new object back to the bound source.
                FiltersSelected = new ExpenseFilters();
                // Sent with a fresh object as the sender, so only subscribers registered for
                // sender type object receive it.
                MessagingCenter.Send<object>(new object(), "RefreshSavedExpensesList");
            };

            CleanAllFiltersImage.GestureRecognizers.Add(cleanAllFiltersImageTapGesture);
        }
    }
}
