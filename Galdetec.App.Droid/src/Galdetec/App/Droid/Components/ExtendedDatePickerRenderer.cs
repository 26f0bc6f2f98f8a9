/*
 * Android renderer for ExtendedDatePicker. It shows a placeholder until a real date is picked,
 * using a dim placeholder color for that text and a separate color for real values. Date changes
 * are clamped according to the element's DateType. Focus changes are forwarded to the element's
 * focused and unfocused commands.
 */
using System;
using System.ComponentModel;

using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

using Galdetec.App.Components;
using Galdetec.App.Droid.Components;
using Galdetec.App.Enum;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using DatePicker = Xamarin.Forms.DatePicker;

[assembly: ExportRenderer(typeof(ExtendedDatePicker), typeof(ExtendedDatePickerRenderer))]
namespace Galdetec.App.Droid.Components
{
    internal class ExtendedDatePickerRenderer : DatePickerRenderer
    {
        public ExtendedDatePickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement == null || Control == null) return;

            // Sentinel default date: a picker still holding it is treated as having no date yet.
            var defaultDate = new DateTime(1900, 1, 1, 00, 00, 000);

            // Only a first attach can show the placeholder; on a re-attach the control always gets
            // the normal text color.
            if (e.OldElement == null)
            {
                if (e.NewElement?.Date == defaultDate)
                {
                    Control.SetTextColor(Android.Graphics.Color.ParseColor("#858386"));
                    // Replaces the shown date with the culture's date format text, which serves as
                    // the placeholder.
                    Control.Text = (e.NewElement as ExtendedDatePicker).CultureDateTimeFormat;
                }
                else
                {
                    Control.SetTextColor(Android.Graphics.Color.ParseColor("#4e4d4d"));
                }
            }
            else
            {
                Control.SetTextColor(Android.Graphics.Color.ParseColor("#4e4d4d"));
            }

            // Always applied, on first attach and on re-attach alike: no native background or
            // padding, and the Forms font size in dip.
            Control.SetBackgroundColor(Android.Graphics.Color.Transparent);
            Control.SetPadding(0, 0, 0, 0);
            Control.SetTextSize(ComplexUnitType.Dip, (float)e.NewElement.FontSize);
            Control.FocusChange += (sender, args) =>
            {
                // The lambda captures this call's NewElement, so the handler keeps acting on that
                // element.
                FocusChanged(e.NewElement, args);
            };
        }

        private void FocusChanged(DatePicker e, Android.Views.View.FocusChangeEventArgs args)
        {
            var element = e as ExtendedDatePicker;
            // The same event with HasFocus false raises the unfocused command. Both commands get 0
            // as their parameter.
            if (args.HasFocus && element.FocusedCommand != null)
            {
                element.FocusedCommand.Execute(0);
            }
            else if (!args.HasFocus && element.UnfocusedCommand != null)
            {
                element.UnfocusedCommand.Execute(0);
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (Control == null) return;

            var elem = Element as ExtendedDatePicker;

            if (e.PropertyName == DatePicker.TextColorProperty.PropertyName)
            {
                Control.SetTextColor(elem.TextColor.ToAndroid());
            }

            // Assigning elem.Date here raises another Date property change. The clamped value is
            // already in range, so the second pass changes nothing.
            if (e.PropertyName == DatePicker.DateProperty.PropertyName)
            {
                switch (elem.DateType)
                {
                    case DateTypeEnum.Past:
                        // Past: a date later than today is pulled back to today. Future: a date
                        // before today is moved up to today.
                        if (elem.Date > DateTime.Now.Date)
                        {
                            elem.Date = DateTime.Now.Date;
                        }
                        break;
                    case DateTypeEnum.Future:
                        if (elem.Date < DateTime.Now.Date)
                        {
                            elem.Date = DateTime.Now.Date;
                        }
                        break;
                    case DateTypeEnum.FutureWOToda:
                        if (elem.Date > DateTime.Now.Date.AddDays(-1))
                        {
                            elem.Date = DateTime.Now.Date.AddDays(-1);
                        }
                        break;
                    case DateTypeEnum.None:
                    default:
                        break;
                }

                // Any date change, clamped or not, switches from the placeholder color to the
                // normal text color.
                Control.SetTextColor(Android.Graphics.Color.ParseColor("#4e4d4d"));
            }

            // A focus change while the date is still at or before the sentinel replaces it with
            // today's date.
            if (e.PropertyName == ExtendedDatePicker.IsFocusedProperty.PropertyName && elem.Date <= new DateTime(1900, 1, 1))
            {
                elem.Date = DateTime.Today;
            }

            if (e.PropertyName == ExtendedDatePicker.MyPlaceholderProperty.PropertyName && !string.IsNullOrWhiteSpace(elem.MyPlaceholder))
            {
                Control.Text = elem.MyPlaceholder;
                // Placeholder text that does not parse as a date gets the placeholder color. Text
                // that does parse keeps its current color.
                if (!DateTime.TryParse(elem.MyPlaceholder, out DateTime result))
                {
                    Control.SetTextColor(Android.Graphics.Color.ParseColor("#858386"));
                }
            }
        }
    }
}
