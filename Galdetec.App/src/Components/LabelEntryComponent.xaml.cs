/*
 * Builds a reusable view that pairs a label with a text entry and exposes their text, placeholder,
 * enabled state and styles as bindable properties. The constructor makes the component itself the
 * binding context of both inner views, so bindings inside them resolve against these properties.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabelEntryComponent : ContentView
    {

        public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(LabelEntryComponent));
        public static readonly BindableProperty LabelStyleProperty = BindableProperty.Create(nameof(LabelStyle), typeof(Style), typeof(LabelEntryComponent));

        public static readonly BindableProperty EntryPlaceHolderProperty = BindableProperty.Create(nameof(EntryPlaceHolder), typeof(string), typeof(LabelEntryComponent));
        /// <summary>
        /// EntryText defaults to an empty string and binds two-way by default, so a binding set on
        /// it from outside writes changes back to its source without naming a Mode.
        /// </summary>
        public static readonly BindableProperty EntryTextProperty = BindableProperty.Create(nameof(EntryText), typeof(string), typeof(LabelEntryComponent), string.Empty, defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// Defaults to true, so the entry stays enabled unless a caller turns it off; the string
        /// and Style properties default to null.
        /// </summary>
        public static readonly BindableProperty EntryEnabledProperty = BindableProperty.Create(nameof(EntryEnabled), typeof(bool), typeof(LabelEntryComponent), defaultValue: true);
        public static readonly BindableProperty EntryStyleProperty = BindableProperty.Create(nameof(EntryStyle), typeof(Style), typeof(LabelEntryComponent));

        public string LabelText
        {
            get => (string)GetValue(LabelTextProperty);
            set
            {
                // The ordinal comparison skips the write when the text is unchanged, case
                // included. Bindings call SetValue on the BindableProperty directly, so this check
                // and the OnPropertyChanged call run only when code sets the CLR property.
                if (string.Equals(LabelText, value, System.StringComparison.Ordinal))
                    return;
                SetValue(LabelTextProperty, value);
                OnPropertyChanged(nameof(LabelText));
            }
        }

        public Style LabelStyle
        {
            get => (Style)GetValue(LabelStyleProperty);
            set
            {
                // The static Equals handles null on either side, so clearing an already empty
                // style returns early.
                if (Equals(LabelStyle, value))
                    return;
                SetValue(LabelStyleProperty, value);
                OnPropertyChanged(nameof(LabelStyle));
            }
        }

        public string EntryPlaceHolder
        {
            get => (string)GetValue(EntryPlaceHolderProperty);
            set
            {
                if (string.Equals(EntryPlaceHolder, value, System.StringComparison.Ordinal))
                    return;
                SetValue(EntryPlaceHolderProperty, value);
                OnPropertyChanged(nameof(EntryPlaceHolder));
            }
        }

        public string EntryText
        {
            get => (string)GetValue(EntryTextProperty);
            set
            {
                if (string.Equals(EntryText, value, System.StringComparison.Ordinal))
                    return;
                SetValue(EntryTextProperty, value);
                OnPropertyChanged(nameof(EntryText));
            }
        }

        public bool EntryEnabled
        {
            get => (bool)GetValue(EntryEnabledProperty);
            set
            {
                if (EntryEnabled == value)
                    return;
                SetValue(EntryEnabledProperty, value);
                OnPropertyChanged(nameof(EntryEnabled));
            }
        }

        public Style EntryStyle
        {
            get => (Style)GetValue(EntryStyleProperty);
            set
            {
                if (Equals(EntryStyle, value))
                    return;
                SetValue(EntryStyleProperty, value);
                OnPropertyChanged(nameof(EntryStyle));
            }
        }

        public LabelEntryComponent()
        {
            InitializeComponent();

            // The context is set on the inner views and not on the ContentView itself. This leaves
            // the component's own BindingContext free to inherit from its page, so an outside
            // binding such as EntryText="{Binding Name}" still resolves against the page's data.
            Entry_view.BindingContext = this;
            // The label gets the same context, so it can read LabelText and LabelStyle from this
            // component.
            Label_view.BindingContext = this;
        }
    }
}
