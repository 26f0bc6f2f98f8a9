/*
 * A reusable content view built from compiled XAML that exposes two bindable properties, a trash
 * command and a trash-visibility flag, which a page can bind or set.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GoogleMapsPlacePickerTemplate : ContentView
    {
        /// <summary>
        /// No default value is given, so the command is null until it is set or bound.
        /// </summary>
        public static BindableProperty TrashClickedCommandProperty = BindableProperty.Create(nameof(TrashClickedCommand), typeof(ICommand), typeof(GoogleMapsPlacePickerTemplate));
        /// <summary>
        /// Defaults to false, so the trash state starts hidden unless a value is set or bound.
        /// </summary>
        public static BindableProperty TrashVisibleProperty = BindableProperty.Create(nameof(TrashVisible), typeof(bool), typeof(GoogleMapsPlacePickerTemplate), defaultValue: false);

        public GoogleMapsPlacePickerTemplate()
        {
            InitializeComponent();
        }

        public ICommand TrashClickedCommand
        {
            get => (ICommand)GetValue(TrashClickedCommandProperty);
            set
            {
                // Returns early when the new command equals the current one, so no value is
                // written and no change is raised.
                if (Equals(TrashClickedCommand, value))
                {
                    return;
                }
                SetValue(TrashClickedCommandProperty, value);
                OnPropertyChanged(nameof(TrashClickedCommand));
            }
        }

        public bool TrashVisible
        {
            get => (bool)GetValue(TrashVisibleProperty);
            set
            {
                // The same early-return rule applies here: writing the current value raises no
                // change notification.
                if (value == TrashVisible)
                {
                    return;
                }

                SetValue(TrashVisibleProperty, value);
                OnPropertyChanged(nameof(TrashVisible));
            }
        }
    }
}
