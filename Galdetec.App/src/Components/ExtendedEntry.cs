using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Galdetec.App.Components
{
    /// <summary>
    /// Entry with the extra settings its platform renderer applies: font, padding, placeholder
    /// colour, editability, the culture's decimal separator for numeric input, and swipes.
    /// </summary>
    public class ExtendedEntry : Entry
    {
        public static readonly BindableProperty FontProperty =
            BindableProperty.Create(nameof(Font), typeof(Font), typeof(ExtendedEntry), Font.Default);

        public static readonly BindableProperty XAlignProperty =
            BindableProperty.Create(nameof(XAlign), typeof(TextAlignment), typeof(ExtendedEntry), TextAlignment.Start);

        public static readonly BindableProperty HasBorderProperty =
            BindableProperty.Create(nameof(HasBorder), typeof(bool), typeof(ExtendedEntry), true);

        public static readonly BindableProperty PlaceholderTextColorProperty =
            BindableProperty.Create(nameof(PlaceholderTextColor), typeof(Color), typeof(ExtendedEntry), Color.Default);

        public static readonly BindableProperty IsEditableProperty =
            BindableProperty.Create(nameof(IsEditable), typeof(bool?), typeof(ExtendedEntry), null);

        public static readonly BindableProperty UnfocusedCommandProperty =
            BindableProperty.Create(nameof(UnfocusedCommand), typeof(ICommand), typeof(ExtendedEntry), null);

        public Font Font
        {
            get { return (Font)GetValue(FontProperty); }
            set { SetValue(FontProperty, value); }
        }

        public TextAlignment XAlign
        {
            get { return (TextAlignment)GetValue(XAlignProperty); }
            set { SetValue(XAlignProperty, value); }
        }

        public bool HasBorder
        {
            get { return (bool)GetValue(HasBorderProperty); }
            set { SetValue(HasBorderProperty, value); }
        }

        public Color PlaceholderTextColor
        {
            get { return (Color)GetValue(PlaceholderTextColorProperty); }
            set { SetValue(PlaceholderTextColorProperty, value); }
        }

        /// <summary>
        /// Null leaves IsEnabled alone; a value is copied onto IsEnabled by the renderer.
        /// </summary>
        public bool? IsEditable
        {
            get { return (bool?)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        /// <summary>
        /// Run by the renderer when the entry loses focus.
        /// </summary>
        public ICommand UnfocusedCommand
        {
            get { return (ICommand)GetValue(UnfocusedCommandProperty); }
            set { SetValue(UnfocusedCommandProperty, value); }
        }

        /// <summary>
        /// Decimal separator typed numbers are shown with; null leaves numeric text as typed.
        /// </summary>
        public string CultureSeparator { get; set; }

        public int LeftPadding { get; set; }

        public event EventHandler LeftSwipe;

        public event EventHandler RightSwipe;

        public void OnLeftSwipe(object sender, EventArgs e)
        {
            LeftSwipe?.Invoke(this, e);
        }

        public void OnRightSwipe(object sender, EventArgs e)
        {
            RightSwipe?.Invoke(this, e);
        }
    }
}
