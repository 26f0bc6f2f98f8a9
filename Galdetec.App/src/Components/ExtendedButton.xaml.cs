/*
 * Builds a tappable button from a templated frame (btnFrame), a label (btnText) and two icon
 * images (btnIconL, btnIconR). Settings live in bindable properties. A change callback pushes Text
 * and Icon into the child views at once. Every other setting reaches the views only when the
 * parent changes. One tap recognizer on the whole view raises Tapped first. It then runs Command
 * with CommandParam, but only if a command is set and its CanExecute accepts that parameter.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExtendedButton
    {
        /// <summary>
        /// Bindable backing stores for the button. Values are copied into the child views in
        /// OnParentSet; Text and Icon also reach them whenever they change later.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(ExtendedButton), null,
            propertyChanged: (bindable, oldValue, newValue) => ((ExtendedButton)bindable).btnText.Text = (string)newValue);
        /// <summary>
        /// White unless set. It has no change callback, so a new color reaches the label only on
        /// the next OnParentSet.
        /// </summary>
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor", typeof(Xamarin.Forms.Color), typeof(ExtendedButton), Xamarin.Forms.Color.White);
        public static readonly BindableProperty IconProperty = BindableProperty.Create("Icon", typeof(ImageSource), typeof(ExtendedButton), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var button = (ExtendedButton)bindable;
                button.btnIconL.Source = (ImageSource)newValue;
                button.btnIconR.Source = (ImageSource)newValue;
            });
        /// <summary>
        /// Read only in OnParentSet. Left or Right shows the matching image, while Center and None
        /// hide both.
        /// </summary>
        public static readonly BindableProperty IconPositionProperty = BindableProperty.Create("IconPosition", typeof(ButtonElementPositionEnum), typeof(ExtendedDatePicker), ButtonElementPositionEnum.None);
        /// <summary>
        /// Passed to SetAlignment in OnParentSet. The default Center centres the whole frame.
        /// </summary>
        public static readonly BindableProperty TextPositionProperty = BindableProperty.Create("TextPosition", typeof(ButtonElementPositionEnum), typeof(ExtendedDatePicker), ButtonElementPositionEnum.Center);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(ExtendedButton), (ICommand)null);
        public static readonly BindableProperty CommandParamProperty = BindableProperty.Create(nameof(CommandParam), typeof(object), typeof(ExtendedButton), default(object));

        /// <summary>
        /// Raised on every tap before Command is considered, so it fires even when Command is null
        /// or refuses to execute.
        /// </summary>
        public event EventHandler Tapped;

        public string Text
        {
            get => (string)GetValue(TextProperty);
            // Bindings write through SetValue directly, so the early return and notification in
            // these setters run only for assignments made in code. OnPropertyChanged with no
            // argument takes the property name from the caller.
            set
            {
                // string.Equals treats two nulls as equal, so assigning null while Text is null
                // does nothing.
                if (string.Equals(Text, value))
                    return;

                SetValue(TextProperty, value);
                OnPropertyChanged();
            }
        }

        public Xamarin.Forms.Color TextColor
        {
            get => (Xamarin.Forms.Color)GetValue(TextColorProperty);
            set
            {
                if (this.TextColor == value)
                    return;

                SetValue(TextColorProperty, value);
                OnPropertyChanged();
            }
        }

        public ImageSource Icon
        {
            get => (ImageSource)GetValue(IconProperty);
            set
            {
                if (object.Equals(Icon, value))
                    return;

                SetValue(IconProperty, value);
                OnPropertyChanged();
            }
        }

        public ButtonElementPositionEnum IconPosition
        {
            get => (ButtonElementPositionEnum)GetValue(IconPositionProperty);
            set
            {
                if (IconPosition == value)
                    return;

                SetValue(IconPositionProperty, value);
                OnPropertyChanged();
            }
        }

        public ButtonElementPositionEnum TextPosition
        {
            get => (ButtonElementPositionEnum)GetValue(TextPositionProperty);
            set
            {
                if (TextPosition == value)
                    return;

                SetValue(TextPositionProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set
            {
                if (object.Equals(Command, value))
                    return;

                SetValue(CommandProperty, value);
                OnPropertyChanged();
            }
        }

        public object CommandParam
        {
            get => GetValue(CommandParamProperty);
            set
            {
                if (object.Equals(this.CommandParam, value))
                    return;

                SetValue(CommandParamProperty, value);
                OnPropertyChanged();
            }
        }

        public ExtendedButton()
        {
            InitializeComponent();

            // The recognizer sits on the whole view, so a tap on the frame, label or either icon
            // lands here. Command and CommandParam are read at tap time, so rebinding them later
            // needs no new registration.
            this.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    this.Tapped?.Invoke(this, EventArgs.Empty);

                    // CanExecute and Execute get the same parameter. When CanExecute returns
                    // false, execution is skipped with no signal to the caller.
                    if (this.Command != null && this.Command.CanExecute(this.CommandParam))
                    {
                        this.Command.Execute(CommandParam);
                    }
                })
            });
        }

        /// <summary>
        /// Moves the whole frame horizontally within its parent rather than the label inside the
        /// frame.
        /// </summary>
        public void SetAlignment(ButtonElementPositionEnum newPosition)
        {
            switch (newPosition)
            {
                case ButtonElementPositionEnum.Left:
                    this.btnFrame.HorizontalOptions = Xamarin.Forms.LayoutOptions.Start;
                    break;
                case ButtonElementPositionEnum.Right:
                    this.btnFrame.HorizontalOptions = Xamarin.Forms.LayoutOptions.End;
                    break;
                case ButtonElementPositionEnum.Center:
                    this.btnFrame.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
                    break;
                // None, or any value outside the named cases, leaves the frame's alignment as it
                // was and hides the label instead.
                default:
                    this.btnText.IsVisible = false;
                    break;
            }
        }

        /// <summary>
        /// Applies every bindable value to the template once the button joins a parent. Of the
        /// values set or bound after that point, only Text and Icon are shown before the parent
        /// changes again.
        /// </summary>
        protected override void OnParentSet()
        {
            // Runs on each parent change, including removal when Parent becomes null.
            base.OnParentSet();

            // Example: with IconPosition Right, btnIconL is hidden and btnIconR is visible. With
            // Center or None both are hidden, so no icon shows even when Icon is set.
            btnIconL.IsVisible = IconPosition == ButtonElementPositionEnum.Left;
            btnIconR.IsVisible = IconPosition == ButtonElementPositionEnum.Right;

            btnIconL.Source = Icon;
            btnIconR.Source = Icon;
            btnText.Text = Text;
            btnText.TextColor = TextColor;
            SetAlignment(TextPosition);

            // The view's own BackgroundColor and HeightRequest are copied onto the frame at this
            // moment only. Later changes to them are not mirrored.
            btnFrame.BackgroundColor = this.BackgroundColor;
            btnFrame.HeightRequest = this.HeightRequest;
        }

        /// <summary>
        /// IconPosition and TextPosition both use this enum. For icons, Center works the same as
        /// None.
        /// </summary>
        public enum ButtonElementPositionEnum
        {
            Left,
            Right,
            Center,
            None,
        }
    }
}
