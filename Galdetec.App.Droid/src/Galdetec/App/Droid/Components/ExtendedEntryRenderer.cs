/*
 * Android renderer for the shared extended text entry: it styles the native EditText from the
 * element's properties, turns horizontal drags into left or right swipe calls on the element, and
 * runs an unfocus command. For numeric entries without a NumericEntryBehavior it rewrites each
 * text change so that the decimal separator matches CultureSeparator. It keeps the last accepted
 * text so that a second separator can be undone. OnElementChanged sets everything up once, and
 * OnElementPropertyChanged then applies single property changes.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Galdetec.App.Behaviors;
using Galdetec.App.Components;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Math = System.Math;

namespace Galdetec.App.Droid.Components
{
	public class ExtendedEntryRenderer : EntryRenderer
	{
		/// <summary>
		/// A horizontal movement must exceed this many pixels before a swipe is raised.
		/// </summary>
		private const int MinDistance = 10;
		private float _downX, _downY, _upX, _upY;
		/// <summary>
		/// Set once a swipe has been raised, so the remaining Move and Up events of the same
		/// gesture raise nothing more; each Down clears it.
		/// </summary>
		private bool _swipeRaised;
		private readonly string _decimalPoint = ".";
		private readonly string _decimalComma = ",";
		private readonly string _negativeSign = "-";

		/// <summary>
		/// Last text accepted by the separator rewrite; it is restored when an edit would leave two
		/// separators.
		/// </summary>
		private string _lastValue = string.Empty;

		public ExtendedEntryRenderer(Context context) : base(context) { }

		protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
		{
			base.OnElementChanged(e);
			// When the element is detached, only the touch handler is removed and no styling is
			// applied.
			if (e.NewElement == null)
			{
				Touch -= HandleTouch;
				return;
			}
			var extendedEntry = (ExtendedEntry)Element;
			if (Control != null && e.NewElement != null && e.NewElement.IsPassword)
			{
				Control.SetTypeface(Typeface.Default, TypefaceStyle.Normal);
				Control.TransformationMethod = new PasswordTransformationMethod();
			}
			Control.SetBackgroundColor(Android.Graphics.Color.Transparent);
			if (Control != null && e.NewElement != null && e.NewElement.Keyboard == Keyboard.Numeric)
			{
				Control.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal | InputTypes.NumberFlagSigned;
			}
			SetFont(extendedEntry);
			SetTextAlignment(extendedEntry);
			SetPlaceholderTextColor(extendedEntry);
			SetMaxLength(extendedEntry);
			SetIsEditable(extendedEntry);
			// A non-empty numeric placeholder gets the same separator rewrite as typed text, so
			// "0.00" shows as "0,00" when CultureSeparator is ",".
			if (extendedEntry.Keyboard == Keyboard.Numeric && extendedEntry.CultureSeparator != null && extendedEntry.Placeholder != null && extendedEntry.Placeholder != string.Empty)
			{
				var valueToUserCulture = GetValueToUserCulture(extendedEntry, extendedEntry.Placeholder);
				if (valueToUserCulture != extendedEntry.Placeholder) extendedEntry.Placeholder = valueToUserCulture;
			}
			if (e.NewElement == null) Touch -= HandleTouch;
			if (e.OldElement == null) Touch += HandleTouch;
			// The handler is added on every element change and is never removed here.
			extendedEntry.Unfocused += View_Unfocused;
		}

		private void View_Unfocused(object sender, FocusEventArgs e)
		{
			var entry = sender as ExtendedEntry;
			// The command always receives 0 as its parameter.
			if (!e.IsFocused && entry.UnfocusedCommand != null)
			{
				entry.UnfocusedCommand.Execute(0);
			}
		}


		private void HandleTouch(object sender, TouchEventArgs e)
		{
			ExtendedEntry extendedEntry = (ExtendedEntry)Element;
			switch (e.Event.Action)
			{
				case MotionEventActions.Down:
					_downX = e.Event.GetX();
					_downY = e.Event.GetY();
					_swipeRaised = false;
					break;
				case MotionEventActions.Up:
				case MotionEventActions.Move:
				case MotionEventActions.Cancel:
					if (_swipeRaised) break;

					_upX = e.Event.GetX();
					_upY = e.Event.GetY();

					// Down minus current position, so a negative deltaX means the finger moved
					// right: down at x 100, move to x 115 gives -15, which passes the 10-pixel
					// check and calls OnRightSwipe.
					float deltaX = _downX - _upX;
					float deltaY = _downY - _upY;

					//check if this was a horizontal swipe          
					if (Math.Abs(deltaX) > Math.Abs(deltaY))
					{
						// Have we swiped at least minimum distance?
						if (Math.Abs(deltaX) > MinDistance)
						{
							_swipeRaised = true;
							// Did we swipe right to left?
							if (deltaX < 0)
							{
								extendedEntry.OnRightSwipe(this, EventArgs.Empty);
								return;
							}
							// Did we swipe left to right?
							if (deltaX > 0)
							{
								extendedEntry.OnLeftSwipe(this, EventArgs.Empty);
								return;
							}
						}
						else
						{
							Log.Info("ExtendedEntry", "Horizontal Swipe was only " + Math.Abs(deltaX) + " long, need at least " + MinDistance);
							return;
						}
					}
					// Drags that are mainly vertical fall through here and raise nothing.
					break;
				default:
					break;
			}
		}

		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			var view = (ExtendedEntry)Element;

			if (e.PropertyName == Entry.TextProperty.PropertyName)
			{
				if (view.Keyboard == Keyboard.Numeric && !view.Behaviors.Any(x => x is NumericEntryBehavior))
				{
					//Apply only if the behavior is not active
					if (view.CultureSeparator != null && view.Text != null)
					{
						// Swaps the non-culture separator for CultureSeparator; setting view.Text
						// below raises this handler again, and _lastValue lets that second pass
						// see no new insertion.
						var valueToUserCulture = GetValueToUserCulture(view, view.Text);
						if (view.Text.Count() > _lastValue.Count())
						{
							char lastSymbolInserted = GetLastElementInserted(view.Text, _lastValue, out int elementInserted);

							// A separator typed at position 0 is read as a minus sign: with
							// CultureSeparator "," the edit from "5" to ",5" becomes "-5".
							if (elementInserted == 0 && lastSymbolInserted.ToString() == view.CultureSeparator)
							{
								valueToUserCulture = _negativeSign + valueToUserCulture.Substring(1);
							}
							else if (elementInserted == 0 && lastSymbolInserted.ToString() == _decimalPoint && view.CultureSeparator == _decimalComma && valueToUserCulture.Contains(_decimalComma) && !valueToUserCulture.Contains(_negativeSign))
							{
								// With a comma culture, a "." typed first has already been turned
								// into "," by the rewrite, so it also becomes a minus, unless a
								// minus is already present.
								valueToUserCulture = _negativeSign + valueToUserCulture.Substring(1);
							}
						}
						// More than one separator rejects the edit by restoring the previous
						// accepted text, for example "1,5" followed by "1,5," goes back to "1,5".
						if (valueToUserCulture.Count(x => x.ToString() == view.CultureSeparator) > 1)
						{
							view.Text = _lastValue;
						}
						else
						{
							if (valueToUserCulture != view.Text) view.Text = valueToUserCulture;
							_lastValue = view.Text;
						}
					}
				}
			}

			if (e.PropertyName == ExtendedEntry.FontProperty.PropertyName)
				SetFont(view);
			else if (e.PropertyName == ExtendedEntry.XAlignProperty.PropertyName)
				SetTextAlignment(view);
			else if (e.PropertyName == ExtendedEntry.HasBorderProperty.PropertyName)
				return;
			else if (e.PropertyName == ExtendedEntry.PlaceholderTextColorProperty.PropertyName)
				SetPlaceholderTextColor(view);
			else if (e.PropertyName == ExtendedEntry.IsEditableProperty.PropertyName)
				SetIsEditable(view);
			else
			{
				// Every property not handled above goes to the base renderer, and the background
				// color is then applied to the native control again.
				base.OnElementPropertyChanged(sender, e);
				if (e.PropertyName == VisualElement.BackgroundColorProperty.PropertyName)
					Control.SetBackgroundColor(view.BackgroundColor.ToAndroid());
			}
		}

		private void SetTextAlignment(ExtendedEntry view)
		{
			// Only the left padding comes from the element; the other sides are set to zero and
			// the text is centred vertically.
			Control.SetPadding(view.LeftPadding, 0, 0, 0);
			Control.Gravity = GravityFlags.CenterVertical;
		}

		private void SetFont(ExtendedEntry view)
		{
			if (view.Font != Font.Default)
			{
				Control.TextSize = view.Font.ToScaledPixel();
				Control.Typeface = view.Font.ToTypeface();
			}
		}

		private void SetPlaceholderTextColor(ExtendedEntry view)
		{
			if (view.PlaceholderTextColor != Xamarin.Forms.Color.Default)
			{
				Control.SetHintTextColor(view.PlaceholderTextColor.ToAndroid());
			}
		}

		private void SetMaxLength(ExtendedEntry view)
		{
			// Replaces the control's whole filter array with a single length filter.
			Control.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(view.MaxLength) });
		}

		private void SetImageBackground(ExtendedEntry view)
		{
		}

		private void SetIsEditable(ExtendedEntry view)
		{
			// A null IsEditable leaves IsEnabled unchanged.
			if (view.IsEditable.HasValue) view.IsEnabled = view.IsEditable.Value;
		}

		private string GetValueToUserCulture(ExtendedEntry extendedEntry, string value)
		{
			string searchValue = string.Empty;
			// Any separator other than "," (including ".") causes commas to be replaced; only a
			// "," culture causes points to be replaced instead. For example, "1.5" becomes "1,5",
			// and "1,5" with "." becomes "1.5".
			if (extendedEntry.CultureSeparator == _decimalPoint || extendedEntry.CultureSeparator != _decimalComma)
			{
				searchValue = _decimalComma;
			}
			else
			{
				searchValue = _decimalPoint;
			}
			return value.Replace(searchValue, extendedEntry.CultureSeparator);
		}

		/// <summary>
		/// Returns the first character that differs between the two strings and its index; if one
		/// string is a prefix of the other it returns the character just past the common part, but
		/// charPosition stays -1. For example, "12" to "123" gives '3' and -1, "5" to ",5" gives
		/// ',' and 0, and "" to "7" gives '7' and 0.
		/// </summary>
		char GetLastElementInserted(string newValue, string oldValue, out int charPosition)
		{
			charPosition = -1;
			if (oldValue.Length > 0)
			{
				int i = 0;
				for (i = 0; i < oldValue.Length && i < newValue.Length; i++)
				{
					if (newValue[i] != oldValue[i])
					{
						charPosition = i;
						return newValue[i];
					}
				}
				if (newValue.Length >= i + 1) return newValue[i];
				if (oldValue.Length >= i + 1) return oldValue[i];
			}
			else if (newValue.Length > 0)
			{
				charPosition = 0;
				return newValue[0];
			}
			return '\0';
		}
	}
}
