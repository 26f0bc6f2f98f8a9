/*
 * A message bar whose message, button text, button command, font and button visibility are
 * bindable properties for its template. Each setter skips equal values, then stores the value and
 * raises a change notice. IsOpen drives the bar's state: true calls Open, which makes the view
 * visible and slides it to offset 0, and false calls Close, which slides it 70 units down and then
 * hides it. AnimationDuration is a plain property rather than a bindable one.
 */
namespace Galdetec.App.Components
{
	using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Snackbar : TemplatedView
	{
		public static readonly BindableProperty ButtonTextColorProperty = BindableProperty.Create(
			nameof(ButtonTextColor),
			typeof(Color),
			typeof(Snackbar));

		public Color ButtonTextColor
				{
			get => (Color)GetValue(ButtonTextColorProperty);
			set
			{
				if (ButtonTextColor == value)
					return;

				SetValue(ButtonTextColorProperty, value);
				OnPropertyChanged(nameof(ButtonTextColor));
			}
		}

		public static readonly BindableProperty MessageProperty = BindableProperty.Create(
			nameof(Message),
			typeof(string),
			typeof(Snackbar));

		public string Message
		{
			get => (string)GetValue(MessageProperty);
			set
			{
				if (Message == value)
					return;

				SetValue(MessageProperty, value);
				OnPropertyChanged(nameof(Message));
			}
		}

		/// <summary>
		/// The close button reads "Close" until another text is set.
		/// </summary>
		public static readonly BindableProperty CloseButtonTextProperty = BindableProperty.Create(
			propertyName: nameof(CloseButtonText),
			returnType: typeof(string),
			declaringType: typeof(Snackbar),
			defaultValue: "Close");

		public string CloseButtonText
		{
			get => (string)GetValue(CloseButtonTextProperty);
			set
			{
				if (CloseButtonText == value)
					return;

				SetValue(CloseButtonTextProperty, value);
				OnPropertyChanged(nameof(CloseButtonText));
			}
		}

		public static readonly BindableProperty ActionButtonCommandProperty = BindableProperty.Create(
			propertyName: nameof(ActionButtonCommand),
			returnType: typeof(Command),
			declaringType: typeof(Snackbar));

		public Command ActionButtonCommand
		{
			get => (Command)GetValue(ActionButtonCommandProperty);
			set
			{
				if (ActionButtonCommand == value)
					return;

				SetValue(ActionButtonCommandProperty, value);
				OnPropertyChanged(nameof(ActionButtonCommand));
			}
		}

		public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(
			nameof(FontFamily),
			typeof(string),
			typeof(Snackbar));

		public string FontFamily
		{
			get => (string)GetValue(FontFamilyProperty);
			set
			{
				if (FontFamily == value)
					return;

				SetValue(FontFamilyProperty, value);
				OnPropertyChanged(nameof(FontFamily));
			}
		}

		/// <summary>
		/// The button is shown unless this is set to false.
		/// </summary>
		public static readonly BindableProperty IsButtonVisibleProperty = BindableProperty.Create(
			propertyName: nameof(IsButtonVisible),
			returnType: typeof(bool),
			declaringType: typeof(Snackbar),
			defaultValue: true);

		public bool IsButtonVisible
		{
			get => (bool)GetValue(IsButtonVisibleProperty);
			set
			{
				if (IsButtonVisible == value)
					return;

				SetValue(IsButtonVisibleProperty, value);
				OnPropertyChanged(nameof(IsButtonVisible));
			}
		}

		/// <summary>
		/// Milliseconds given to each TranslateTo. Because it is not bindable, bindings and styles
		/// cannot set it.
		/// </summary>
		uint animationDuration;

		public uint AnimationDuration
		{
			get => animationDuration;
			set
			{
				if (animationDuration == value)
					return;

				animationDuration = value;
				OnPropertyChanged(nameof(AnimationDuration));
			}
		}


		public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(
			propertyName: nameof(IsOpen),
			returnType: typeof(bool),
			declaringType: typeof(Snackbar),
			propertyChanged: IsOpenChanged);

		public bool IsOpen
		{
			get => (bool)GetValue(IsOpenProperty);
			set
			{
				if (IsOpen == value)
					return;

				SetValue(IsOpenProperty, value);
				OnPropertyChanged(nameof(IsOpen));
			}
		}

		/// <summary>
		/// Runs when the stored IsOpen value changes. It reads IsOpen back from the control and
		/// calls the matching method; setting it to true, for example, calls Open with the current
		/// Message.
		/// </summary>
		static void IsOpenChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable == null || newValue == null)
				return;

			var snackbar = (Snackbar)bindable;
			var isOpen = (bool)newValue;

			if (snackbar.IsOpen)
			{
				snackbar.Open(snackbar.Message);
			}
			else
			{
				snackbar.Close();
			}
		}

		public Snackbar()
		{
			// Set before the first Close so the initial slide already lasts 200 ms.
			AnimationDuration = 200U;

			InitializeComponent();

			// The bar starts closed. IsOpen defaults to false, so once the slide ends the view is
			// hidden. Close is async void, so the constructor returns without waiting for the
			// animation.
			Close();
		}

		public async void Close()
		{
			await this.TranslateTo(0, 70, AnimationDuration);

			// The bar was opened again while it was sliding down, so it stays shown.
			if (IsOpen)
				return;

			// This sets IsOpen to false, which it already is here. The stored value does not
			// change, so IsOpenChanged does not run Close again.
			IsOpen = IsVisible = false;
		}

		public async void Open(string message)
		{
			// The view is made visible before the slide so the upward movement can be seen.
			IsVisible = true;

			await this.TranslateTo(0, 0, AnimationDuration);
		}
	}
}
