/*
 * Builds a horizontal row of round BoxViews, one per item, and gives each dot its item as
 * BindingContext so selection can match by Equals. Setting ItemsSource rebuilds the row; setting
 * SelectedItem only changes opacities.
 */
using System.Collections;
using Xamarin.Forms;

namespace Galdetec.App.Components
{
    /// <summary>
    /// One dot per item of ItemsSource; the dot of SelectedItem is opaque, the others faded.
    /// </summary>
    public class PagerIndicatorDots : StackLayout
    {
        /// <summary>
        /// The rebuild runs only when a different collection is assigned. Adding to or removing
        /// from the same collection leaves the dots as they were.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(PagerIndicatorDots), null,
                propertyChanged: (bindable, oldValue, newValue) => ((PagerIndicatorDots)bindable).CreateDots());

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(PagerIndicatorDots), null,
                propertyChanged: (bindable, oldValue, newValue) => ((PagerIndicatorDots)bindable).UpdateSelectedDot());

        public PagerIndicatorDots()
        {
            Orientation = StackOrientation.Horizontal;
            HorizontalOptions = LayoutOptions.Center;
        }

        /// <summary>
        /// DotSize and DotColor are plain properties, read only when the dots are built. A change
        /// has no effect until ItemsSource changes again.
        /// </summary>
        public double DotSize { get; set; } = 5;

        public Color DotColor { get; set; } = Color.Black;

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        private void CreateDots()
        {
            Children.Clear();
            if (ItemsSource == null)
            {
                return;
            }

            foreach (var item in ItemsSource)
            {
                // A corner radius of half the size makes each dot a circle: with the default 5,
                // the dot is 5 by 5 with radius 2.5.
                Children.Add(new BoxView
                {
                    BindingContext = item,
                    WidthRequest = DotSize,
                    HeightRequest = DotSize,
                    CornerRadius = DotSize / 2,
                    Color = DotColor,
                    VerticalOptions = LayoutOptions.Center
                });
            }

            // The selection may already be set before the items arrive, so it is applied to the
            // new dots.
            UpdateSelectedDot();
        }

        private void UpdateSelectedDot()
        {
            foreach (var dot in Children)
            {
                // Example: items A, B, C with B selected give opacities 0.3, 1 and 0.3. Items
                // equal to each other are all lit, and a null SelectedItem lights none unless an
                // item is null.
                dot.Opacity = Equals(dot.BindingContext, SelectedItem) ? 1 : 0.3;
            }
        }
    }
}
