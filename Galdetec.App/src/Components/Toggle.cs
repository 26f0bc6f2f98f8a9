/*
 * Shows a tappable image for an on/off state: each tap inverts the bindable IsToggled value, and
 * the property-changed callback then swaps the image between two shared sources, so changes from a
 * binding and from a tap take the same path.
 */
using Xamarin.Forms;

namespace Galdetec.App.Components
{
	public class Toggle : StackLayout
	{
		/// <summary>
		/// Static, so every Toggle reuses the same two sources.
		/// </summary>
		private static readonly ImageSource _imageOn = ImageSource.FromFile("toggle_on");
		private static readonly ImageSource _imageOff = ImageSource.FromFile("toggle_off");

		private Image _imageView;
		private Image _image
		{
			get { return _imageView; }
			set
			{
				if (Equals(_imageView, value))
				{
					return;
				}

				_imageView = value;
				OnPropertyChanged(nameof(_image));
			}
		}

		public Toggle()
		{
			// Starts on the off image; it changes only when the IsToggled callback runs.
			_image = new Image
			{
				Source = _imageOff,
			};

			var tapGestureRecognizer = new TapGestureRecognizer();
			tapGestureRecognizer.Tapped += (s, e) =>
			{
				IsToggled = !IsToggled;
			};

			_image.GestureRecognizers.Add(tapGestureRecognizer);

			Children.Add(_image);
		}

		public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(
			propertyName: nameof(IsToggled),
			returnType: typeof(bool),
			declaringType: typeof(Toggle),
			propertyChanged: IsToggledPropertyChanged);

		public bool IsToggled
		{
			get => (bool)GetValue(IsToggledProperty);
			set
			{
				if (IsToggled == value)
				{
					return;
				}

				SetValue(IsToggledProperty, value);
				OnPropertyChanged(nameof(IsToggled));
			}
		}
		
		private static void IsToggledPropertyChanged(
			BindableObject bindable, 
			object oldValue, 
			object newValue)
		{
			var toggle = (Toggle)bindable;
			// SetValue has already stored newValue, so this setter returns at its equality check
			// and does not recurse.
			toggle.IsToggled = (bool)newValue;

			if ((bool)newValue)
				toggle._image.Source = _imageOn;
			else
				toggle._image.Source = _imageOff;
		}
	}
}
