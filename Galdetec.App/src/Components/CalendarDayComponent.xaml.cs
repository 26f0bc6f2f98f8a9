/*
 * Displays one calendar day cell whose look is driven by bindable properties. Each property's
 * static change callback copies the new value into a child element built by InitializeComponent:
 * the day number text, a background element's colour, a disabled-state image and the label style.
 * Column, Row and IsDaySelected only store values, and no code here reacts to them. Bindings and
 * styles write through SetValue directly and skip the CLR setters, so the visual updates happen in
 * the callbacks.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarDayComponent : ContentView
    {
        /// <summary>
        /// Defaults to transparent and binds two-way, and its callback repaints backgroundColorDay.
        /// Like the other callbacks here, it runs only when the stored value changes, so this code
        /// does not copy a default into a child element.
        /// </summary>
        public static readonly BindableProperty DayBackgroundColorProperty = BindableProperty.Create("DayBackgroundColor", typeof(Color), typeof(CalendarDayComponent), Color.Transparent, BindingMode.TwoWay, null, DayBackgroundColorPropertyChanged, null, null, null);
        /// <summary>
        /// Defaults to true, which leaves the disabled image hidden once a change has been applied.
        /// </summary>
        public static readonly BindableProperty IsDayEnabledProperty = BindableProperty.Create("IsDayEnabled", typeof(bool), typeof(CalendarDayComponent), true, BindingMode.TwoWay, null, IsDayEnabledPropertyChanged, null, null, null);
        public static readonly BindableProperty ColumnProperty = BindableProperty.Create("Column", typeof(int), typeof(CalendarDayComponent), 0, BindingMode.TwoWay, null, null, null, null, null);
        public static readonly BindableProperty RowProperty = BindableProperty.Create("Row", typeof(int), typeof(CalendarDayComponent), 0, BindingMode.TwoWay, null, null, null, null, null);
        /// <summary>
        /// The callback registered here is TextDayPropertyPropertyChanged, which shows only the
        /// day-of-month part of the date.
        /// </summary>
        public static readonly BindableProperty DateOfCalendarProperty = BindableProperty.Create("DateOfCalendar", typeof(DateTime), typeof(CalendarDayComponent), null, BindingMode.TwoWay, null, TextDayPropertyPropertyChanged, null, null, null);
        public static readonly BindableProperty IsDaySelectedProperty = BindableProperty.Create("IsDaySelected", typeof(bool?), typeof(CalendarDayComponent), false, BindingMode.TwoWay, null, null, null, null, null);
        /// <summary>
        /// Null by default; each change goes to RefreshLabelStyle, which restyles the textDay
        /// label.
        /// </summary>
        public static readonly BindableProperty LabelStyleProperty = BindableProperty.Create("LabelStyle", typeof(Style), typeof(CalendarDayComponent), null, BindingMode.TwoWay, null, RefreshLabelStyle, null, null, null);

        public Color DayBackgroundColor
        {
            get { return (Color)GetValue(DayBackgroundColorProperty); }
            // The early return skips SetValue and the extra notification when the colour is
            // unchanged. OnPropertyChanged with no argument takes the caller name,
            // DayBackgroundColor. The other setters in both classes follow the same pattern.
            set
            {
                if (DayBackgroundColor == value)
                {
                    return;
                }
                SetValue(DayBackgroundColorProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsDayEnabled
        {
            get { return (bool)GetValue(IsDayEnabledProperty); }
            set
            {
                if (IsDayEnabled == value)
                {
                    return;
                }
                SetValue(IsDayEnabledProperty, value);
                OnPropertyChanged();
            }
        }

        public int Column
        {
            get { return (int)GetValue(ColumnProperty); }
            set
            {
                if (Column == value)
                {
                    return;
                }
                SetValue(ColumnProperty, value);
                OnPropertyChanged();
            }
        }

        public int Row
        {
            get { return (int)GetValue(RowProperty); }
            set
            {
                if (Row == value)
                {
                    return;
                }
                SetValue(RowProperty, value);
                OnPropertyChanged();
            }
        }

        public DateTime DateOfCalendar
        {
            get { return (DateTime)GetValue(DateOfCalendarProperty); }
            set
            {
                // DateTime equality compares ticks only, so a value at the same instant with a
                // different Kind counts as equal and is not written.
                if (DateTime.Equals(DateOfCalendar, value))
                {
                    return;
                }
                SetValue(DateOfCalendarProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsDaySelected
        {
            get { return (bool)GetValue(IsDaySelectedProperty); }
            set
            {
                if (IsDaySelected == value)
                {
                    return;
                }
                SetValue(IsDaySelectedProperty, value);
                OnPropertyChanged();
            }
        }

        public Style LabelStyle
        {
            get { return (Style)GetValue(LabelStyleProperty); }
            set
            {
                if (Equals(LabelStyle, value))
                {
                    return;
                }
                SetValue(LabelStyleProperty, value);
                OnPropertyChanged();
            }
        }

        public CalendarDayComponent()
        {
            // This call must run before any change callback touches textDay, backgroundColorDay or
            // disabledImageDay, because it creates the named child elements those callbacks use.
            InitializeComponent();
        }

        private static void IsDayEnabledPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // All four callbacks share this guard, so a bindable of any other type is ignored
            // without error.
            if (!(bindable is CalendarDayComponent calendarDayComponent))
            {
                return;
            }

            // The mapping is inverted: an enabled day hides the image, and a disabled day shows
            // it.
            if (newValue is bool value)
            {
                calendarDayComponent.disabledImageDay.IsVisible = !value;
            }
        }

        private static void DayBackgroundColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is CalendarDayComponent calendarDayComponent))
            {
                return;
            }

            if (newValue is Color value)
            {
                // A non-Color value fails the pattern test above, so the background keeps its
                // previous colour.
                calendarDayComponent.backgroundColorDay.BackgroundColor = value;
            }
        }

        private static void TextDayPropertyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if(!(bindable is CalendarDayComponent calendarDayComponent))
            {
                return;
            }

            if (newValue is DateTime newTextValue)
            {
                // A date whose Day is 7 shows the text "7"; the month and year are not displayed.
                calendarDayComponent.textDay.Text = newTextValue.Day.ToString();
            }
        }

        private static void RefreshLabelStyle(BindableObject bindable, object oldValue, object newValue)
        {
            if(!(bindable is CalendarDayComponent calendarDayComponent))
            {
                return;
            }

            // A null new value fails this pattern test, so clearing LabelStyle leaves the label
            // with its previous style.
            if (newValue is Style value)
            {
                calendarDayComponent.textDay.Style = value;
            }
        }
    }
}
