using Xamarin.Forms;

namespace Galdetec.App.Components
{
    /// <summary>
    /// Swipeable pages of ItemsSource drawn with ItemTemplate; SelectedItem follows the page shown
    /// and, when set, shows that page.
    /// </summary>
    public class Carousel : CarouselView
    {
        public enum IndicatorStyleEnum
        {
            None,
            Dots
        }

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(Carousel), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if (newValue != null)
                    {
                        ((Carousel)bindable).CurrentItem = newValue;
                    }
                });

        public Carousel()
        {
            CurrentItemChanged += (sender, e) => SelectedItem = e.CurrentItem;
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Dots means a separate PagerIndicatorDots shows the position.
        /// </summary>
        public IndicatorStyleEnum IndicatorStyle { get; set; }
    }
}
