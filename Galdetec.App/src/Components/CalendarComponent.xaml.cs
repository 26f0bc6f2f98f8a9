/*
 * Draws a one-month calendar grid for the period between IniDate and FinalDate and lets the user
 * tap days inside that period. Setting either date rebuilds the calendar from IniDate's month, and
 * the arrow handlers step the shown month one at a time inside the period. CreateButtons fills a
 * Monday-first grid of six rows and seven columns with a CalendarDayComponent for each day of the
 * shown month. It colours in-period days, disables listed dates and re-applies the kept selection.
 * A tap moves the highlight and passes the chosen date to DateCommand, while changes to
 * DisabledDatesList flip individual days or rebuild the month.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Galdetec.App.Helpers;

namespace Galdetec.App.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarComponent : ContentView
    {
        /// <summary>
        /// Changing the end of the period rebuilds the calendar, which also resets the shown month
        /// and the selection to IniDate.
        /// </summary>
        public static readonly BindableProperty FinalDateProperty = BindableProperty.Create(
            propertyName: "FinalDate",
            returnType: typeof(DateTime),
            declaringType: typeof(CalendarComponent),
            defaultValue: DateTime.MinValue,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is CalendarComponent view)
                {
                    view.InitializeCalendar();
                }
            }
        );

        /// <summary>
        /// Changing the start of the period rebuilds the calendar in the same way as FinalDate.
        /// Nothing is drawn until both dates are set past 1900-01-01.
        /// </summary>
        public static readonly BindableProperty IniDateProperty = BindableProperty.Create(
            propertyName: "IniDate",
            returnType: typeof(DateTime),
            declaringType: typeof(CalendarComponent),
            defaultValue: DateTime.MinValue,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is CalendarComponent view)
                {
                    view.InitializeCalendar();
                }
            }
        );

        /// <summary>
        /// Executed after each tap on an in-period day with the tapped date as its parameter.
        /// </summary>
        public static readonly BindableProperty DateCommandProperty = BindableProperty.Create(
           propertyName: "DateCommand",
           returnType: typeof(ICommand),
           declaringType: typeof(CalendarComponent),
           defaultValue: null,
           defaultBindingMode: BindingMode.TwoWay
       );

        /// <summary>
        /// Background for days inside the period, and the colour a day returns to when it loses the
        /// selection.
        /// </summary>
        public static readonly BindableProperty PeriodBackgroundColorProperty = BindableProperty.Create(
            propertyName: "PeriodBackgroundColor",
            returnType: typeof(Color),
            declaringType: typeof(CalendarComponent),
            defaultValue: Color.Transparent,
            defaultBindingMode: BindingMode.TwoWay
        );

        /// <summary>
        /// Background for the single highlighted day.
        /// </summary>
        public static readonly BindableProperty SelectedBackgroundColorProperty = BindableProperty.Create(
            propertyName: "SelectedBackgroundColor",
            returnType: typeof(Color),
            declaringType: typeof(CalendarComponent),
            defaultValue: Color.Transparent,
            defaultBindingMode: BindingMode.TwoWay
        );

        /// <summary>
        /// Each CalendarComponent that never sets its own list gets its own default collection.
        /// </summary>
        public static readonly BindableProperty DisabledDatesListProperty = BindableProperty.Create(
            propertyName: "DisabledDatesList",
            returnType: typeof(ObservableCollection<DateTime>),
            declaringType: typeof(CalendarComponent),
            defaultValueCreator: bindable => new ObservableCollection<DateTime>(),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: DisabledDatesPropertyChanged
        );
        /// <summary>
        /// Always the first day of the month being shown. The arrow handlers move it before
        /// CreateButtons reads it for the arrows and the month filter.
        /// </summary>
        private DateTime _currentYearMonth;
        /// <summary>
        /// Kept across month changes, so returning to its month highlights it again. A null value
        /// or a date outside the shown month highlights nothing.
        /// </summary>
        private DateTime? _selectedDate;
        /// <summary>
        /// Mirrors the day views currently placed in CalendarGrid. It is rebuilt together with the
        /// grid children, and lookups by date use it.
        /// </summary>
        private List<CalendarDayComponent> _calendarDays = new List<CalendarDayComponent>();

        /// <summary>
        /// Six weeks of seven days (42 cells) are enough to hold any month when the first week
        /// starts on a Monday.
        /// </summary>
        private const int CALENDAR_ROWS = 6;
        private const int CALENDAR_COLUMNS = 7;

        public DateTime FinalDate
        {
            get => (DateTime)GetValue(FinalDateProperty);
            set
            {
                if (FinalDate.Equals(value))
                    return;

                SetValue(FinalDateProperty, value);
                OnPropertyChanged(nameof(FinalDate));
            }
        }
        public DateTime IniDate
        {
            get => (DateTime)GetValue(IniDateProperty);
            set
            {
                if (IniDate.Equals(value))
                    return;

                SetValue(IniDateProperty, value);
                OnPropertyChanged(nameof(IniDate));
            }
        }
        public ICommand DateCommand {
            get => (ICommand) GetValue(DateCommandProperty);
            set
            {
                if(Equals(DateCommand, value))
                {
                    return;
                }

                SetValue(DateCommandProperty, value);
                OnPropertyChanged(nameof(DateCommand));
            }           
        }

        public Color PeriodBackgroundColor
        {
            get => (Color)GetValue(PeriodBackgroundColorProperty);
            set
            {
                if (PeriodBackgroundColor == value)
                    return;

                SetValue(PeriodBackgroundColorProperty, value);
                OnPropertyChanged(nameof(PeriodBackgroundColor));
            }
        }

        public Color SelectedBackgroundColor
        {
            get => (Color)GetValue(SelectedBackgroundColorProperty);
            set
            {
                if (SelectedBackgroundColor == value)
                    return;

                SetValue(SelectedBackgroundColorProperty, value);
                OnPropertyChanged(nameof(SelectedBackgroundColor));
            }
        }

        public ObservableCollection<DateTime> DisabledDatesList
        {
            get => (ObservableCollection<DateTime>)GetValue(DisabledDatesListProperty);
            set
            {
                if (Equals(DisabledDatesList, value))
                    return;

                SetValue(DisabledDatesListProperty, value);
                OnPropertyChanged(nameof(DisabledDatesList));
            }
        }

        public CalendarComponent()
        {
            InitializeComponent();
            // The default collection comes from defaultValueCreator rather than from a set value.
            // Calling the change handler here attaches the collection listener to that default
            // list as well.
            DisabledDatesPropertyChanged(this, null, DisabledDatesList);
        }


        protected void InitializeCalendar()
        {

            // The MinValue defaults of both dates fall on or before this cutoff. The calendar
            // therefore stays empty until both ends of the period have real values.
            if (IniDate <= new DateTime(1900, 1, 1)
            || FinalDate <= new DateTime(1900, 1, 1))
            {
                return;
            }

            _currentYearMonth = new DateTime(IniDate.Year, IniDate.Month, 1);
            var colDef = new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) };
            var rowDef = new RowDefinition { Height = new GridLength(1, GridUnitType.Star) };
            // The last of the six rows sizes to its content, while the other five share the
            // remaining height equally.
            var rowDefLast = new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) };

            CalendarGrid.ColumnDefinitions = new ColumnDefinitionCollection
            {
                colDef, colDef, colDef, colDef, colDef, colDef, colDef
            };

            CalendarGrid.RowDefinitions = new RowDefinitionCollection
            {
                rowDef, rowDef, rowDef, rowDef, rowDef, rowDefLast
            };

            // A rebuild always starts with IniDate's day highlighted, dropping any earlier tap.
            _selectedDate = IniDate.Date;

            CreateButtons(IniDate);
        }

        private void CreateButtons(DateTime date)
        {
            _calendarDays.Clear();
            CalendarGrid.Children.Clear();
            // The arrows depend on _currentYearMonth, so callers must update that field before
            // calling this method.
            SetArrowVisibility();
            // Month name in the current culture, with its first letter capitalised by the helper.
            var fistCharToUpper = date.ToString("MMMM").FirstCharToUpper();

            btnTitle.Text = $"{fistCharToUpper} {date.Year}";

            // The grid starts on the Monday on or before the 1st of the month.
            var calendarBeginPeriod = CalculateFirstDayOfCalendar(date);

            for (int row = 0; row < CALENDAR_ROWS; row++)
            {
                for (int col = 0; col < CALENDAR_COLUMNS; col++)
                {
                    // Cell (row, col) holds the start date plus col + 7*row days. For example, row
                    // 1, col 2 is nine days after the start date.
                    var dateForBtn = calendarBeginPeriod.AddDays(col + (CALENDAR_COLUMNS * row));
                    // Cells that belong to the previous or next month are left empty.
                    if (dateForBtn.Month != _currentYearMonth.Month)
                        continue;

                    var dayCalendarComp = new CalendarDayComponent
                    {
                        Row = row,
                        Column = col,
                        DateOfCalendar = dateForBtn,
                        DayBackgroundColor = Color.Transparent,
                        LabelStyle = (Style)Application.Current.Resources["CalendarDayLabel"]
                    };

                    // The start of the period is compared by calendar day, ignoring its time part.
                    if (dateForBtn >= IniDate.Date && dateForBtn <= FinalDate)
                    {
                        dayCalendarComp.DayBackgroundColor = PeriodBackgroundColor;
                        var gestureRecognizer = new TapGestureRecognizer();
                        gestureRecognizer.Tapped += DateClickedEvent;
                        dayCalendarComp.GestureRecognizers.Add(gestureRecognizer);
                    }

                    // Days in the disabled list still get the period colour and a tap recognizer,
                    // but they are marked as not enabled.
                    if(DisabledDatesList != null && DisabledDatesList.Contains(dateForBtn))
                    {
                        dayCalendarComp.IsDayEnabled = false;
                    }
                        
                    _calendarDays.Add(dayCalendarComp);

                    CalendarGrid.Children.Add(dayCalendarComp, col, row);
                }
            }

            // Re-applies the kept selection to the freshly created day views.
            SetButtonSelected();
        }

        private void SetArrowVisibility()
        {
            // The left arrow shows only while the shown month is after IniDate's month. The right
            // arrow shows only while the shown month is before FinalDate's month, so navigation
            // cannot leave the period.
            btnArrowLeft.IsVisible = _currentYearMonth > new DateTime(IniDate.Year, IniDate.Month, 1);
            btnArrowRight.IsVisible = _currentYearMonth < new DateTime(FinalDate.Year, FinalDate.Month, 1);
        }

        private DateTime CalculateFirstDayOfCalendar(DateTime startPeriod)
        {
            var month = startPeriod.Month;
            var year = startPeriod.Year;
            var beginDate = new DateTime(year, month, 1);
            // For a month whose 1st is a Wednesday the offset is -2. The grid therefore begins on
            // the Monday two days earlier.
            var dayNumber = GetDayOfWeekToSubstract(beginDate);

            return beginDate.AddDays(dayNumber);
        }

        /// <summary>
        /// Returns zero or a negative number of days back to the Monday of the same week. For
        /// example, Monday gives 0 and Sunday gives -6, which makes the week run from Monday to
        /// Sunday.
        /// </summary>
        private int GetDayOfWeekToSubstract(DateTime date)
        {
            var result = 0;
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    result = 0;
                    break;
                case DayOfWeek.Tuesday:
                    result = -1;
                    break;
                case DayOfWeek.Wednesday:
                    result = -2;
                    break;
                case DayOfWeek.Thursday:
                    result = -3;
                    break;
                case DayOfWeek.Friday:
                    result = -4;
                    break;
                case DayOfWeek.Saturday:
                    result = -5;
                    break;
                case DayOfWeek.Sunday:
                    result = -6;
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Only reachable while the right arrow is visible, so the month never passes FinalDate's
        /// month.
        /// </summary>
        private void ArrowRight_OnTapped(object s, EventArgs a)
        {
            _currentYearMonth = _currentYearMonth.AddMonths(1);
            CreateButtons(_currentYearMonth);
        }

        private void ArrowLeft_OnTapped(object s, EventArgs a)
        {
            _currentYearMonth = _currentYearMonth.AddMonths(-1);
            CreateButtons(_currentYearMonth);
        }

        /// <summary>
        /// The sender is the tapped day view, because recognizers are attached only to in-period
        /// days in CreateButtons.
        /// </summary>
        private void DateClickedEvent(object s, EventArgs a)
        {
            // The new date is stored before the old highlight is cleared, because
            // SetButtonSelected looks the day up by _selectedDate.
            _selectedDate = (s as CalendarDayComponent).DateOfCalendar;
            //Unselect prev date
            var prevSelected = _calendarDays.FirstOrDefault(x => x.IsDaySelected);

            // The previous day loses its highlight and goes back to the period colour with the
            // unselected label style.
            if (prevSelected != null)
            {
                prevSelected.IsDaySelected = false;
                prevSelected.DayBackgroundColor = PeriodBackgroundColor;
                prevSelected.LabelStyle = (Style)Application.Current.Resources["UnSelectedCalendarDay"];
            }

            SetButtonSelected();

            // The command receives the nullable date and runs after the highlight has already
            // moved.
            DateCommand?.Execute(_selectedDate);
        }

        private void SetButtonSelected()
        {
            // Before the first build, or for a month with no days, there is nothing to highlight.
            if (!_calendarDays.Any())
            {
                return;
            }

            // Compares by full DateTime value. Day views hold midnight dates, so the selection
            // must also be a date without a time part.
            var selectBox = _calendarDays.FirstOrDefault(x => x.DateOfCalendar == _selectedDate);

            if (selectBox != null)
            {
                selectBox.IsDaySelected = true;
                selectBox.DayBackgroundColor = SelectedBackgroundColor;
                selectBox.LabelStyle = (Style)Application.Current.Resources["SelectedCalendarDay"];
            }
        }
        /// <summary>
        /// Listens to the new collection for later edits, then syncs the enabled state of the shown
        /// days with the list.
        /// </summary>
        private static void DisabledDatesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue == null)
            {
                return;
            }

            if (bindable is CalendarComponent view)
            {
                // Added and removed dates both go through ToggleDisableDate, which flips the day's
                // current state. Only the first item of each change is handled.
                view.DisabledDatesList.CollectionChanged += (sender, e) =>
                {
                    if(e.NewItems != null)
                    {
                        view.ToggleDisableDate((DateTime)e.NewItems[0]);
                    }

                    if (e.OldItems != null)
                    {
                        view.ToggleDisableDate((DateTime)e.OldItems[0]);
                    }

                    // A cleared list rebuilds the shown month, which re-enables every day. The
                    // rebuild also resets the selection to IniDate.
                    if (e.Action == NotifyCollectionChangedAction.Reset)
                    {
                        view._selectedDate = view.IniDate.Date;
                        view.CreateButtons(view._currentYearMonth);
                    }
                };
                if (newValue is ObservableCollection<DateTime> disabledDatesList)
                {
                    foreach (var day in view._calendarDays)
                    {
                        // Each shown day is enabled or disabled according to the new list.
                        day.IsDayEnabled = !disabledDatesList.Contains(day.DateOfCalendar);
                    }
                }
            }
        }

        /// <summary>
        /// Flips the enabled state of the day showing this date in the current month. Dates outside
        /// the shown month are ignored here, and a later rebuild reads their state from the list.
        /// </summary>
        protected void ToggleDisableDate(DateTime date)
        {
            var buttonToToggle = _calendarDays.FirstOrDefault(x => x.DateOfCalendar == date);

            if (DisabledDatesList == null || buttonToToggle == null)
            {
                return;
            }

            buttonToToggle.IsDayEnabled = !buttonToToggle.IsDayEnabled;
        }
    }
}
