/*
 * Extends the platform date picker with extra bindable settings: a placeholder, focus and unfocus
 * commands, a border flag and a date type. It also exposes the current culture's short date
 * pattern. The constructor hands each picker to the bootstrapper as a container host. SetContainer
 * resolves a localization service into a static field that all pickers share. The pattern comes
 * from that shared service, so it reads empty until the service has been stored.
 */
using Autofac;
using Galdetec.App.Core.Infrastructure.Ioc;
using Galdetec.App.Enum;
using Galdetec.App.Interfaces;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Galdetec.App.Components
{
    public class ExtendedDatePicker : DatePicker, IContainerHost
    {
        /// <summary>
        /// Static, so a single resolved instance serves every picker, and each SetContainer call
        /// replaces it for all of them.
        /// </summary>
        private static ILocalize _localize;

        public string CultureDateTimeFormat
        {
            get
            {
                // Before any SetContainer call, this returns an empty string rather than throwing.
                if (_localize == null)
                    return String.Empty;

                // Example: for an en-US culture, .NET gives ShortDatePattern "M/d/yyyy".
                return _localize.GetCurrentCultureInfo().DateTimeFormat.ShortDatePattern;
            }
        }

        public ExtendedDatePicker()
        {
            // Passes this instance to the bootstrapper through its IContainerHost role. Until
            // SetContainer runs on some picker, CultureDateTimeFormat stays empty.
            Bootstrapper.InjectContainerToHost(this);
        }

        /// <summary>
        /// This class only stores these settings and never reads them itself. Defaults are an empty
        /// placeholder, no commands, a border shown, and DateTypeEnum.All.
        /// </summary>
        public static readonly BindableProperty MyPlaceholderProperty = BindableProperty.Create("MyPlaceholder", typeof(string), typeof(ExtendedDatePicker), string.Empty);
        public static readonly BindableProperty FocusedCommandProperty = BindableProperty.Create("FocusedCommand", typeof(ICommand), typeof(ExtendedDatePicker), null);
        public static readonly BindableProperty UnfocusedCommandProperty = BindableProperty.Create("UnfocusedCommand", typeof(ICommand), typeof(ExtendedDatePicker), null);
        public static readonly BindableProperty HasBorderProperty = BindableProperty.Create("HasBorder", typeof(bool), typeof(ExtendedDatePicker), true);
        public static readonly BindableProperty DateTypeProperty = BindableProperty.Create("DateType", typeof(DateTypeEnum), typeof(ExtendedDatePicker), DateTypeEnum.All);

        public string MyPlaceholder
        {
            get => (string)GetValue(MyPlaceholderProperty);
            set
            {
                if (string.Equals(MyPlaceholder, value))
                    return;

                SetValue(MyPlaceholderProperty, value);
                OnPropertyChanged();
            }
        }
        public ICommand FocusedCommand
        {
            get => (ICommand)GetValue(FocusedCommandProperty);
            set
            {
                if (object.Equals(FocusedCommand, value))
                    return;

                SetValue(FocusedCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand UnfocusedCommand
        {
            get => (ICommand)GetValue(UnfocusedCommandProperty);
            set
            {
                if (object.Equals(UnfocusedCommand, value))
                    return;

                SetValue(UnfocusedCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public bool HasBorder
        {
            get => (bool)GetValue(HasBorderProperty);
            set
            {
                if (HasBorder == value)
                    return;

                SetValue(HasBorderProperty, value);
                OnPropertyChanged();
            }
        }

        public DateTypeEnum DateType
        {
            get => (DateTypeEnum)GetValue(DateTypeProperty);
            set
            {
                if (DateType == value)
                    return;

                SetValue(DateTypeProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Autofac's Resolve throws if ILocalize is not registered. The stored instance then
        /// affects every picker, including ones created earlier.
        /// </summary>
        public void SetContainer(IContainer container)
        {
            _localize = container.Resolve<ILocalize>();
        }
    }
}
