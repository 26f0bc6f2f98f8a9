/*
 * Lays out a labeled button that alternates between closed and open: closed shows OpenText with
 * the down-arrow icon, open shows CloseText with the up-arrow icon. A tap flips IsOpen and raises
 * OpenClicked or CloseClicked, while the OnPropertyChanged override keeps label and icon in step
 * when any of the three bindable properties changes from code or a binding.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TwoStatesButtonComponent : StackLayout
    {
        /// <summary>
        /// Read from application resources when the type is first used, so both keys must exist in
        /// Application.Current by then; the OnPlatform cast yields the current platform's image.
        /// </summary>
        private static readonly ImageSource _iconClosed = (OnPlatform<ImageSource>)Application.Current.Resources["keyboard_arrow_down"];
        private static readonly ImageSource _iconOpened = (OnPlatform<ImageSource>)Application.Current.Resources["keyboard_arrow_up"];

        /// <summary>
        /// Text properties bind two-way by default and start as null.
        /// </summary>
        public static readonly BindableProperty OpenTextProperty = BindableProperty.Create(
            nameof(OpenText),
            typeof(string),
            typeof(TwoStatesButtonComponent),
            null,
            BindingMode.TwoWay);

        public static readonly BindableProperty CloseTextProperty = BindableProperty.Create(
            nameof(CloseText),
            typeof(string),
            typeof(TwoStatesButtonComponent),
            null,
            BindingMode.TwoWay);

        public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(
            nameof(IsOpen),
            typeof(bool),
            typeof(TwoStatesButtonComponent),
            false,
            BindingMode.TwoWay);

        public event EventHandler OpenClicked;
        public event EventHandler CloseClicked;

        public string OpenText
        {
            get { return (string)GetValue(OpenTextProperty); }
            set
            {
                // Ordinal comparison skips the store and notification when the text is unchanged.
                if (string.Equals(OpenText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(OpenTextProperty, value);
                OnPropertyChanged(nameof(OpenText));
            }
        }

        public string CloseText
        {
            get { return (string)GetValue(CloseTextProperty); }
            set
            {
                if (string.Equals(CloseText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(CloseTextProperty, value);
                OnPropertyChanged(nameof(CloseText));
            }
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set
            {
                if (IsOpen == value)
                {
                    return;
                }

                SetValue(IsOpenProperty, value);
                OnPropertyChanged(nameof(IsOpen));
            }
        }

        public TwoStatesButtonComponent()
        {
            // Creates ButtonText and ButtonIcon, which the handlers below write to.
            InitializeComponent();
        }

        private void ButtonToggle(object sender, EventArgs e)
        {
            // Flipped first, so the branch below sees the new state: a tap while closed sets
            // IsOpen to true, raises OpenClicked, and shows CloseText with the up arrow.
            IsOpen = !IsOpen;

            if (IsOpen)
            {
                // Handlers receive the tap's sender and arguments, not this component.
                OpenClicked?.Invoke(sender, e);
                ButtonText.Text = CloseText;
                ButtonIcon.Source = _iconOpened;
            }
            else
            {
                CloseClicked?.Invoke(sender, e);
                ButtonText.Text = OpenText;
                ButtonIcon.Source = _iconClosed;
            }
        }  

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // A text change updates the label only if that text is the one on display; changing
            // OpenText while open leaves CloseText showing.
            if (propertyName == OpenTextProperty.PropertyName)
            {
                if (!IsOpen)
                {
                    ButtonText.Text = OpenText;
                }
            }
            else if (propertyName == CloseTextProperty.PropertyName)
            {
                if (IsOpen)
                {
                    ButtonText.Text = CloseText;
                }
            }
            else if (propertyName == IsOpenProperty.PropertyName)
            {
                ButtonText.Text = IsOpen ? CloseText : OpenText;
                ButtonIcon.Source = IsOpen ? _iconOpened : _iconClosed;
            }
        }
    }
}
