/*
 * Pairs a checkbox image with a text label in one tappable view whose Text, IsChecked and
 * LabelStyle are bindable properties. Each property's change callback copies the new value onto
 * the child elements from the XAML, so bindings and direct sets both update the visuals. A tap
 * flips IsChecked and then runs TappedCommand with the new state. Because IsChecked binds two-way,
 * the flipped state can also flow back to the bound source.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckBoxAndLabel : ContentView
    {
        /// <summary>
        /// Both images are loaded once and shared by every instance, and the IsChecked change
        /// callback switches between them by reference.
        /// </summary>
        private static readonly ImageSource _imageChecked = ImageSource.FromFile("checkbox_select");
        private static readonly ImageSource _imageUnchecked = ImageSource.FromFile("checkbox_unselect");

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CheckBoxAndLabel),
            default(string), BindingMode.OneWay, null, RefreshTextLabel);

        /// <summary>
        /// This property is two-way, so a state change caused by a tap is pushed back to the bound
        /// source.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBoxAndLabel),
            default(bool), BindingMode.TwoWay, null, IsCheckedPropertyChanged);

        public static readonly BindableProperty LabelStyleProperty = BindableProperty.Create(nameof(LabelStyle), typeof(Style), typeof(CheckBoxAndLabel),
            default(Style), BindingMode.OneWay, null, RefreshLabelStyle);

        public static readonly BindableProperty TappedCommandProperty = BindableProperty.Create(nameof(TappedCommand), typeof(ICommand),
            typeof(CheckBoxAndLabel));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                // The comparison is ordinal, so strings that differ only in case count as a
                // change.
                if (string.Equals(Text, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetValue(TextProperty, value);
                OnPropertyChanged(nameof(Text));
            }
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set
            {
                if (IsChecked == value)
                {
                    return;
                }
                SetValue(IsCheckedProperty, value);
                OnPropertyChanged(nameof(IsChecked));
            }
        }

        public Style LabelStyle
        {
            get => (Style)GetValue(LabelStyleProperty);
            set
            {
                if (Equals(LabelStyle, value))
                {
                    return;
                }
                SetValue(LabelStyleProperty, value);
                OnPropertyChanged(nameof(LabelStyle));
            }
        }

        public ICommand TappedCommand
        {
            get => (ICommand)GetValue(TappedCommandProperty);
            set
            {
                if (Equals(TappedCommand, value))
                {
                    return;
                }
                SetValue(TappedCommandProperty, value);
                OnPropertyChanged(nameof(TappedCommand));
            }
        }

        public CheckBoxAndLabel()
        {
            // The change callback runs only when IsChecked moves away from its default of false.
            // Without this line the image would stay empty until the box is first checked.
            InitializeComponent();

            this.CheckBoxImage.Source = _imageUnchecked;
        }

        private void CheckBoxAndLabel_OnTapped(object s, EventArgs a)
        {
            // The state is read again after toggling, so the command receives true when the box
            // has just become checked.
            IsChecked = !IsChecked;
            TappedCommand?.Execute(IsChecked);
        }

        private static void RefreshTextLabel(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is CheckBoxAndLabel checkBox))
            {
                return;
            }

            // A null text is passed straight through to the label.
            checkBox.LabelText.Text = (string)newValue;
        }

        private static void IsCheckedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is CheckBoxAndLabel checkBoxAndLabel)
                || !(newValue is bool))
            {
                return;
            }

            // Reassigning IsChecked here does nothing, because GetValue already returns the new
            // value and the setter's equality check returns before SetValue.
            checkBoxAndLabel.IsChecked = (bool)newValue;
            checkBoxAndLabel.CheckBoxImage.Source = (bool)newValue ? _imageChecked : _imageUnchecked;
        }

        private static void RefreshLabelStyle(BindableObject bindable, object oldValue, object newValue)
        {
            // A null value fails the type test, so clearing LabelStyle leaves the label's previous
            // style in place.
            if (!(bindable is CheckBoxAndLabel checkBoxAndLabel)
                || !(newValue is Style))
            {
                return;
            }

            checkBoxAndLabel.LabelText.Style = (Style)newValue;
        }
    }
}
