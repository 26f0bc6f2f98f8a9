/*
 * Overlay view that shows either a floating or a full-screen modal over a page, with content built
 * by ModalContentFactory from the modal type and the LiveInfo text. Setting ModalType runs
 * RefreshView, which clears both containers, picks the panel from the enum type of the new value
 * and fills it. New LiveInfo text re-runs that refresh for an open floating or full-screen modal.
 * Tap handlers on the background strips and close icons call CloseModalCommandAsync, which slides
 * the frame down and resets ModalType to None. The static Control is set to whichever instance
 * RefreshView handled last.
 */
using Galdetec.App.Enum;
using Galdetec.App.Interfaces;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views.Modals
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModalTemplate : ContentView
    {
        #region props
        /// <summary>
        /// Typed as System.Enum so a value from either FloatingModalTypeEnum or
        /// FullScreenModalTypeEnum can be assigned; RefreshView branches on the value's runtime
        /// type.
        /// </summary>
        public static readonly BindableProperty ModalTypeProperty = BindableProperty.Create(nameof(ModalType), typeof(System.Enum), typeof(ModalTemplate), null, BindingMode.OneWay, propertyChanged: RefreshView);
        public static readonly BindableProperty LiveInfoProperty = BindableProperty.Create(nameof(LiveInfo), typeof(string), typeof(ModalTemplate), null, BindingMode.OneWay, propertyChanged: RefreshLiveInfo);
        private static string _liveInfo;

        public static ModalTemplate Control { get; set; }

        public System.Enum ModalType
        {
            get => (System.Enum)GetValue(ModalTypeProperty);

            set
            {
                // An equal value returns early, so re-setting the shown type neither rebuilds the
                // content nor raises PropertyChanged.
                if (Equals(ModalType, value))
                    return;
                SetValue(ModalTypeProperty, value);
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Read-only here, so the text only arrives by binding to LiveInfoProperty.
        /// </summary>
        public string LiveInfo => (string)GetValue(LiveInfoProperty);
        #endregion
        public ModalTemplate()
        {
            InitializeComponent();

            // Stays hidden until a ModalType change makes RefreshView show it.
            this.IsVisible = false;
            // Tapping any of the three background strips or either close icon dismisses the modal.
            this.modalBackgroundLeft.GestureRecognizers.Add(CreateTapGesture());
            this.modalBackgroundRight.GestureRecognizers.Add(CreateTapGesture());
            this.modalBackgroundCenter.GestureRecognizers.Add(CreateTapGesture());
            this.closeModal.GestureRecognizers.Add(CreateTapGesture());
            this.closeFSModal.GestureRecognizers.Add(CreateTapGesture());

            this.UpdateChildrenLayout();
        }

        private static void RefreshLiveInfo(BindableObject bindable, object oldValue, object newValue)
        {
            // Also kept in a static field shared by every ModalTemplate. Content is built from this
            // instance's LiveInfo, so it is rebuilt here when text arrives for an open modal.
            _liveInfo = newValue as string;
            // Null text or a None modal type skips the refresh, so a closed modal is not reopened
            // by incoming text.
            if (newValue != null && bindable is ModalTemplate template && template.ModalType != null
                && !Equals(template.ModalType, FloatingModalTypeEnum.None))
                RefreshView(template, template.ModalType, template.ModalType);
        }

        private static void RefreshView(BindableObject bindable, object oldValue, object newValue)
        {
            // Every ModalType change makes this instance the shared Control.
            Control = bindable as ModalTemplate;
            if (Control != null)
            {
                // Both containers are cleared first, so switching between floating and full-screen
                // leaves only the new content.
                Control.stkContainer.Children.Clear();
                Control.stkFSContainer.Children.Clear();
                Control.IsVisible = true;
                Control.FullScreenModal.IsVisible = false;
                Control.FloatingModal.IsVisible = false;

                if (newValue is FloatingModalTypeEnum)
                {
                    // Expects the view to sit two levels below a page. Floating modals keep its
                    // navigation bar, while full-screen ones hide it.
                    NavigationPage.SetHasNavigationBar(Control.Parent.Parent, true);
                    Control.FloatingModal.IsVisible = true;

                    var newval = (FloatingModalTypeEnum)newValue;
                    // None still runs the rest of this branch but hides the whole control.
                    // CloseModalCommandAsync reaches this path by setting None.
                    if (newval != FloatingModalTypeEnum.None)
                    {
                        var liveInfoLayout = ModalContentFactory.SwitchFloatingModal(
                            (FloatingModalTypeEnum)newValue, Control.LiveInfo);
                        Control.stkContainer.Children.Add(liveInfoLayout);
                    }
                    else
                        Control.IsVisible = false;

                    // Invalid-certificate warnings hide the close icon and strip the tap handlers
                    // from the three background strips, so only content from the factory can
                    // dismiss them. Other floating modal types give the handlers back.
                    if (newval == FloatingModalTypeEnum.InvalidCertificate)
                    {
                        Control.closeModal.IsVisible = false;
                        Control.modalBackgroundLeft.GestureRecognizers.Clear();
                        Control.modalBackgroundRight.GestureRecognizers.Clear();
                        Control.modalBackgroundCenter.GestureRecognizers.Clear();
                    }
                    else
                    {
                        Control.closeModal.IsVisible = true;
                        // The three strips are cleared and restored together, so checking the
                        // center one is enough and stops handlers piling up on repeated opens.
                        if (Control.modalBackgroundCenter.GestureRecognizers.Count == 0)
                        {
                            Control.modalBackgroundLeft.GestureRecognizers.Add(Control.CreateTapGesture());
                            Control.modalBackgroundRight.GestureRecognizers.Add(Control.CreateTapGesture());
                            Control.modalBackgroundCenter.GestureRecognizers.Add(Control.CreateTapGesture());
                        }
                    }

                    // The frame starts 600 units below and slides up over 200 ms.
                    Control.GridFrame.TranslationY = 600;
                    Control.GridFrame.IsVisible = true;
                    Control.GridFrame.TranslateTo(0, 0, 200);
                    Control.GridFrame.TranslationY = 0;
                }
                else if (newValue is FullScreenModalTypeEnum)
                {
                    NavigationPage.SetHasNavigationBar(Control.Parent.Parent, false);
                    Control.FullScreenModal.IsVisible = true;
                    // Full-screen content has no background handlers; closeFSModal is its tap
                    // target for closing.
                    var liveInfoLayout = ModalContentFactory.SwitchFullScreenModal(
                        (FullScreenModalTypeEnum)newValue, Control.LiveInfo);
                    Control.stkFSContainer.Children.Add(liveInfoLayout);
                }
            }
        }

        private TapGestureRecognizer CreateTapGesture()
        {
            return new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    await CloseModalCommandAsync();
                })
            };
        }

        public async Task CloseModalCommandAsync()
        {
            // The slide-down is awaited so it plays out before the frame is hidden.
            await this.GridFrame.TranslateTo(0, 600, 200);
            this.GridFrame.IsVisible = false;
            // Setting None runs RefreshView, which empties stkContainer, hides the control and
            // puts back background handlers removed for an invalid-certificate warning.
            this.ModalType = FloatingModalTypeEnum.None;
            this.IsVisible = false;
            // Brings back the navigation bar that a full-screen modal hid.
            NavigationPage.SetHasNavigationBar(this.Parent.Parent, true);
        }
    }
}
