/*
 * Renders a vertical list of notification banners into the Notifications layout from XAML, either
 * from one bound element or from a bound list. Changing either bindable property runs a static
 * callback that clears the layout, and AddNotification then builds each banner: a row of icon,
 * title and a type-specific trailing area, an optional collapsible list of information items, and
 * a separator line. Expense and report alerts open and close that list on tap with a height
 * animation, while other types run the element's own command if it has one. Icons, styles and
 * colours come from the application resource dictionary, and titles fall back to localized
 * literals chosen by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galdetec.App.Enum;
using Galdetec.App.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationArea : ContentView
    {
        /// <summary>
        /// Shared by every NotificationArea instance, and each new instance resets it to null. It
        /// holds the list that was last rendered by any instance.
        /// </summary>
        public static List<NotificationAreaElement> lastValue;

        /// <summary>
        /// The list this instance last rendered, so an equal list set again skips the rebuild.
        /// </summary>
        private List<NotificationAreaElement> _lastRenderedValue;

        /// <summary>
        /// Written by GetExpandableArea with the item count of the last element that had
        /// information items, in any instance, and read by ToogleExpandableArea to size an opening
        /// list; being static, a tap uses whatever count was stored last, not necessarily the
        /// tapped element's own.
        /// </summary>
        private static int _numberOfAlerts = 0;

        #region Bindable Properties

        /// <summary>
        /// Setting a single element replaces everything shown with just that one banner and leaves
        /// _lastRenderedValue untouched, so a later list equal to that record is skipped and the
        /// single banner stays.
        /// </summary>
        public static readonly BindableProperty NotificationElementProperty =
            BindableProperty.Create(nameof(NotificationElement), typeof(NotificationAreaElement),
                typeof(NotificationArea), defaultBindingMode: BindingMode.TwoWay, propertyChanged: RefreshControl);
        /// <summary>
        /// The list is compared with the list this control last rendered element by element through
        /// SequenceEqual, which uses NotificationAreaElement's Equals.
        /// </summary>
        public static readonly BindableProperty NotificationElementsProperty =
            BindableProperty.Create(nameof(NotificationElements), typeof(List<NotificationAreaElement>),
                typeof(NotificationArea), defaultBindingMode: BindingMode.TwoWay, propertyChanged: RefreshListControl);

        public NotificationAreaElement NotificationElement
        {
            get => (NotificationAreaElement)GetValue(NotificationElementProperty);
            set
            {
                if (!object.Equals(NotificationElement, value))
                {
                    this.SetValue(NotificationElementProperty, value);
                    OnPropertyChanged(nameof(NotificationElement));
                }
            }
        }

        public List<NotificationAreaElement> NotificationElements
        {
            get => (List<NotificationAreaElement>)GetValue(NotificationElementsProperty);
            set
            {
                // List<T> does not override Equals, so this compares list references; a different
                // list with equal items still reaches SetValue and the item-by-item check in
                // RefreshListControl.
                if (!object.Equals(NotificationElements, value))
                {
                    this.SetValue(NotificationElementsProperty, value);
                    OnPropertyChanged(nameof(NotificationElements));
                }
            }
        }
        #endregion

        public NotificationArea()
        {
            InitializeComponent();
            // The shared lastValue is cleared on each construction, so it only reflects lists
            // rendered since the latest NotificationArea was created.
            lastValue = null;
        }

        #region Private

        private static void RefreshControl(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (bindable as NotificationArea);
            // The type pattern also rejects null, so clearing the property leaves the banners
            // shown before in place.
            if (control != null && newValue is NotificationAreaElement param)
            {
                control.Notifications.Children.Clear();
                AddNotification(control, param);
            }
        }

        private static void RefreshListControl(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (bindable as NotificationArea);
            // The type pattern fails for null, so setting NotificationElements to null leaves the
            // current banners on screen and _lastRenderedValue unchanged.
            if (control != null && newValue is List<NotificationAreaElement> param)
            {
                bool isEqual = false;
                // An empty new list, or an empty or missing last list, leaves isEqual false, so
                // those cases always redraw; an empty new list simply clears the layout and adds
                // nothing.
                if (param != null && control._lastRenderedValue != null && param.Any() && control._lastRenderedValue.Any())
                {
                    // The list is compared with this control's last rendered list by reference
                    // first. If the caller mutates the same list object and sets it again, the two
                    // compare equal and nothing is redrawn.
                    isEqual = param.SequenceEqual(control._lastRenderedValue);
                }

                // On a redraw every old banner is removed and each element is rebuilt from scratch
                // in list order.
                if (!isEqual)
                {
                    lastValue = param;
                    control._lastRenderedValue = param;
                    control.Notifications.Children.Clear();
                    foreach (NotificationAreaElement notificationElement in param)
                    {
                        AddNotification(control, notificationElement);
                    }
                }
            }
        }

        private static void AddNotification(NotificationArea control, NotificationAreaElement notification)
        {
            // Outer container for one banner: the title row first, then the collapsible list when
            // one exists.
            var principalStackLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                Spacing = 0,
                BackgroundColor = GetResourceValue<Color>("NotificationAreaBackgroundColor")
            };

            var titleText = new Label()
            {
                Style = (Style)Application.Current.Resources["E3.2"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
            };

            var showMoreStackLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };

            // SetIcon sets an empty-string source for types that have no alert, reading, fail,
            // edit or cloud image.
            var icon = new Image();
            SetIcon(icon, notification.NotificationType);

            // Fixed 68-unit row holding icon, title and trailing area; it also receives the tap
            // recognizer, so a tap anywhere on the row, trailing image included, triggers it.
            var titleStackLayout =
                                    new StackLayout()
                                    {
                                        HeightRequest = 68,
                                        VerticalOptions = LayoutOptions.CenterAndExpand,
                                        HorizontalOptions = LayoutOptions.FillAndExpand,
                                        Orientation = StackOrientation.Horizontal,
                                        Padding = new Thickness(16, 0),
                                        Spacing = 15,
                                        StyleId = "notificationArea",
                                        Children =
                                        {
                                            icon,
                                            titleText,
                                            showMoreStackLayout
                                        }
                                    };

            principalStackLayout.Children.Add(titleStackLayout);
            // The trailing image is added here, before SetEventCommand, so the toggle can later
            // find and rotate it.
            SetShowMoreArea(showMoreStackLayout, notification);

            // Built before SetEventCommand because the tap command captures this instance; null
            // when the element has no information items.
            var expandableArea = GetExpandableArea(notification);
            if (expandableArea != null)
            {
                principalStackLayout.Children.Add(expandableArea);
            }

            SetTitle(titleText, notification);

            SetEventCommand(titleStackLayout, showMoreStackLayout, expandableArea, notification);

            // Each element adds two children to Notifications: the banner itself and a separator
            // styled by NotificationAreaLineStyle.
            control.Notifications.Children.Add(principalStackLayout);
            control.Notifications.Children.Add(new BoxView() { Style = GetResourceValue<Style>("NotificationAreaLineStyle") });
        }

        private static void SetEventCommand(StackLayout titleStackLayout, StackLayout showMoreStackLayout, ScrollView expandableArea, NotificationAreaElement notification)
        {
            // Alert types get a toggle for their collapsible list and ignore TapActionCommand;
            // every other type uses TapActionCommand, and with none the row gets no tap handler.
            switch (notification.NotificationType)
            {
                case (NotificationAreaType.ExpenseAlert):
                case (NotificationAreaType.ReportAlert):
                    titleStackLayout.GestureRecognizers.Add(new TapGestureRecognizer()
                    {
                        Command = new Command((obj) =>
                        {
                            ToogleExpandableArea(showMoreStackLayout, expandableArea);
                        }),
                    });
                    break;
                default:
                    if (notification.TapActionCommand != null)
                    {
                        titleStackLayout.GestureRecognizers.Add(new TapGestureRecognizer()
                        {
                            Command = notification.TapActionCommand
                        });
                    }
                    break;
            }
        }

        private static void ToogleExpandableArea(StackLayout showMoreStackLayout, ScrollView expandableArea)
        {
            // Alert elements without information items have no collapsible list, so their taps do
            // nothing here.
            if (expandableArea == null)
            {
                return;
            }

            int heightAlertUnits = 40;
            int heightMaxOfAlerts = 120;

            // Open height is 40 per item, capped at 120: 2 items give 80, 3 give 120, and 5 give
            // 200, which is capped to 120; longer lists scroll inside the ScrollView.
            int HeightRequestOfScrollView = _numberOfAlerts * heightAlertUnits > heightMaxOfAlerts ? heightMaxOfAlerts : _numberOfAlerts * heightAlertUnits;

            // A rendered height under one unit counts as closed; the list starts with
            // HeightRequest 0, so the first tap opens it.
            if (Math.Abs(expandableArea.Height) < 1)
            {
                // The first Image in the trailing area is the down arrow added by SetShowMoreArea;
                // rotating it 180 points it up while the list is open.
                var showMoreImage = showMoreStackLayout.Children.FirstOrDefault(x => x.GetType() == typeof(Image));
                if (showMoreImage != null)
                {
                    showMoreImage.Rotation = 180;
                }

                var heightAnimation = new Animation(height => expandableArea.HeightRequest = height, 0, HeightRequestOfScrollView, Easing.SpringIn);
                // Animates HeightRequest from 0 to the open height over 250 ms, ticking every 16
                // ms, under the name "animation" on the list view.
                heightAnimation.Commit(expandableArea, "animation", 16, 250);
            }
            else
            {
                // Closing resets the arrow rotation and runs the same animation in reverse, from
                // the computed height back to 0.
                var showMoreImage = showMoreStackLayout.Children.FirstOrDefault(x => x.GetType() == typeof(Image));
                if (showMoreImage != null)
                {
                    showMoreImage.Rotation = 0;
                }

                var heightAnimation = new Animation(height => expandableArea.HeightRequest = height, HeightRequestOfScrollView, 0, Easing.SpringOut);
                heightAnimation.Commit(expandableArea, "animation", 16, 250);
            }
        }

        private static ScrollView GetExpandableArea(NotificationAreaElement notification)
        {
            // Returns null for a null or empty information list, so that banner gets no
            // collapsible area and no toggle target.
            if (notification.InformationList != null && notification.InformationList.Any())
            {
                var stackLayout = new StackLayout()
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 15,
                    Padding = new Thickness(50, 0, 50, 15)
                };

                foreach (InformationListItem item in notification.InformationList)
                {
                    var itemStackLayoutSubitem = new StackLayout()
                    {
                        Padding = 0,
                        Margin = 0,
                        Spacing = 2,
                        Orientation = StackOrientation.Horizontal,
                    };

                    // Each item is a horizontal pair of a dash marker and the item text, capped at
                    // two lines.
                    itemStackLayoutSubitem.Children.Add(
                        new Label()
                        {
                            Text = "-",
                            VerticalOptions = LayoutOptions.Start,
                        });

                    itemStackLayoutSubitem.Children.Add(
                        new MultiLineLabel()
                        {
                            Style = GetResourceValue<Style>("E3.2"),
                            VerticalOptions = LayoutOptions.Center,
                            MaxLines = 2,
                            VerticalTextAlignment = TextAlignment.Center,
                            Text = item.Item,
                        });

                    stackLayout.Children.Add(itemStackLayoutSubitem);
                }

                // Set only when the list has items, so elements without items leave the previous
                // count in place.
                _numberOfAlerts = notification.InformationList.Count();
                // HeightRequest 0 keeps the list collapsed until a tap opens it.
                return new ScrollView()
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 0,
                    Padding = new Thickness(15, 0),
                    Content = stackLayout
                };
            }

            return null;
        }

        private static void SetShowMoreArea(StackLayout showMoreStackLayout, NotificationAreaElement notification)
        {
            // One image is created per call and used by whichever case adds it; types that add
            // nothing leave it unused.
            var showMoreImage = new Image()
            {
                Style = GetResourceValue<Style>("ImageResize"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };

            switch (notification.NotificationType)
            {
                case NotificationAreaType.ExpenseAlert:
                case NotificationAreaType.ReportAlert:
                    var iconDown = showMoreImage;
                    iconDown.Source = GetImageSource("down");
                    showMoreStackLayout.Children.Add(iconDown);
                    break;
                case NotificationAreaType.NeedReceipt:
                    var iconAdd = showMoreImage;
                    iconAdd.Source = GetImageSource("alert_add_receipt");
                    showMoreStackLayout.Children.Add(iconAdd);
                    break;
                case NotificationAreaType.Concilied:
                    var iconRight = showMoreImage;
                    iconRight.Source = GetImageSource("open_item_right_small");
                    showMoreStackLayout.Children.Add(iconRight);
                    break;
                case NotificationAreaType.Pending:
                case NotificationAreaType.Validating:
                    break;
                case NotificationAreaType.SyncReportAddOrUploadFailed:
                case NotificationAreaType.IncompleteOCR:
                case NotificationAreaType.IncompleteDigitalExpense:
                case NotificationAreaType.NeedMetadata:
                case NotificationAreaType.FailCreateReportPeriods:
                case NotificationAreaType.SyncExpenseAddOrUploadFailed:
                    var imageFail = showMoreImage;
                    // Failure types drop the ImageResize style, so this image is shown without it.
                    imageFail.Style = null;
                    imageFail.Source = GetImageSource("notification_area_more_information");
                    showMoreStackLayout.Children.Add(imageFail);
                    break;
                case NotificationAreaType.RejectedExpense:
                    break;
                case NotificationAreaType.RejectedExpenseInfo:
                    break;
                case NotificationAreaType.PendingConciliate:
                    int widthLetter = 12;
                    string text = Helpers.LiteralsHelper.GetLiteral("Conciliation_NotificationAddJustifying");
                    // Width is 12 per character, minus one character: a 20-character literal gives
                    // 12 × 19 = 228 units, and the font size is also set to 12.
                    int width = widthLetter * (text.Length - 1);
                    var labelPendingConciliate = new Label()
                    {
                        Text = text,
                        FontSize = widthLetter,
                        WidthRequest = width,
                        TextColor = Color.White,
                        VerticalOptions = LayoutOptions.Center
                    };

                    var iconAddReceipt = showMoreImage;
                    iconAddReceipt.HorizontalOptions = LayoutOptions.Fill;
                    iconAddReceipt.Source = GetImageSource("alert_add_receipt");

                    showMoreStackLayout.Children.Add(labelPendingConciliate);
                    showMoreStackLayout.Children.Add(iconAddReceipt);
                    break;
                default:
                    break;
            }
        }

        private static void SetTitle(Label control, NotificationAreaElement notificationElement)
        {
            // A non-empty Title always wins; otherwise the text is a localized literal chosen by
            // type, and types with no case here, such as FailCreateReportPeriods and
            // ExpenseOutReportPeriod, get empty text.
            if (string.IsNullOrEmpty(notificationElement.Title))
            {
                switch (notificationElement.NotificationType)
                {
                    case (NotificationAreaType.ExpenseAlert):
                        control.Text = LiteralsHelper.GetLiteral("NotificationArea_ExpenseWithAlerts");
                        break;
                    case (NotificationAreaType.ReportAlert):
                        control.Text = LiteralsHelper.GetLiteral("NotificationArea_ReportWithAlerts");
                        break;
                    case (NotificationAreaType.NeedReceipt):
                        control.Text = LiteralsHelper.GetLiteral("NotificationArea_ExpenseNeedReceipt");
                        break;
                    case (NotificationAreaType.Concilied):
                        control.Text = LiteralsHelper.GetLiteral("NotificationArea_Concilied");
                        break;
                    case (NotificationAreaType.Pending):
                        control.Text = LiteralsHelper.GetLiteral("NotificationArea_Pending");
                        break;
                    case (NotificationAreaType.NeedMetadata):
                        control.Text = LiteralsHelper.GetLiteral("NotificationArea_ExpenseNeedMetadata");
                        break;
                    case (NotificationAreaType.IncompleteOCR):
                        control.Text = LiteralsHelper.GetLiteral("NotificationArea_ExpenseIncompleteOCR");
                        break;
                    case (NotificationAreaType.IncompleteDigitalExpense):
                        control.Text = LiteralsHelper.GetLiteral("NotificationArea_ExpenseIncompleteDigitalExpense");
                        break;
                    case (NotificationAreaType.Validating):
                        control.Text = LiteralsHelper.GetLiteral("NotificationArea_ExpenseValidating");
                        break;
                    case (NotificationAreaType.SyncReportAddOrUploadFailed):
                        control.Text = LiteralsHelper.GetLiteral("NotificationArea_UploadFailed");
                        break;
                    case (NotificationAreaType.RejectedExpense):
                        control.Text = LiteralsHelper.GetLiteral("NotificationArea_ExpenseRemoved");
                        break;
                    case (NotificationAreaType.RejectedExpenseInfo):
                        control.Text = LiteralsHelper.GetLiteral("NotificationArea_ExpenseRemovedInfo");
                        break;
                    case NotificationAreaType.PendingConciliate:
                        control.Text = LiteralsHelper.GetLiteral("Conciliation_NotificationPendingConciliate");
                        // Pending conciliation titles use font size 12, the same value the
                        // trailing label width in SetShowMoreArea is based on.
                        control.FontSize = 12;
                        break;
                    case (NotificationAreaType.SyncExpenseAddOrUploadFailed):
                        control.Text = LiteralsHelper.GetLiteral("NotificationArea_SyncAddOrUploadFailed");
                        break;
                    case (NotificationAreaType.PendingSynchronization):
                        control.Text = LiteralsHelper.GetLiteral("CommonResources_PendingSynchronization");
                        break;
                    case (NotificationAreaType.TransactionCanceled):
                        control.Text = LiteralsHelper.GetLiteral("NotificationArea_ExpenseWithTransactionCanceled");
                        break;
                    default:
                        control.Text = "";
                        break;
                }
            }
            else
            {
                control.Text = notificationElement.Title;
            }
        }

        private static void SetIcon(Image icon, NotificationAreaType notificationType = NotificationAreaType.ExpenseAlert)
        {
            // Matched types return after assigning a resource image; types that break out, and
            // unlisted types, reach the final assignment of an empty string as the source.
            switch (notificationType)
            {
                case (NotificationAreaType.ExpenseAlert):
                case (NotificationAreaType.ReportAlert):
                case (NotificationAreaType.NeedReceipt):
                case (NotificationAreaType.Concilied):
                case (NotificationAreaType.FailCreateReportPeriods):
                case (NotificationAreaType.RejectedExpense):
                case (NotificationAreaType.ExpenseOutReportPeriod):
                case (NotificationAreaType.TransactionCanceled):
                    icon.Source = GetImageSource("notification_area_alert");
                    return;
                case (NotificationAreaType.Pending):
                case (NotificationAreaType.Validating):
                    icon.Source = GetImageSource("notification_area_reading");
                    return;
                case (NotificationAreaType.SyncReportAddOrUploadFailed):
                case (NotificationAreaType.IncompleteOCR):
                case (NotificationAreaType.IncompleteDigitalExpense):
                case (NotificationAreaType.SyncExpenseAddOrUploadFailed):
                    icon.Source = GetImageSource("notification_area_fail");
                    return;
                case (NotificationAreaType.NeedMetadata):
                    icon.Source = GetImageSource("notification_area_edit");
                    return;
                case (NotificationAreaType.RejectedExpenseInfo):
                    break;
                case (NotificationAreaType.PendingConciliate):
                    break;
                case (NotificationAreaType.PendingSynchronization):
                    icon.Source = GetImageSource("notification_area_cloud");
                    return;
                default:
                    break;
            }
            icon.Source = "";
        }

        /// <summary>
        /// Image resources are stored as OnPlatform values, so each platform resolves its own
        /// source, and the implicit conversion lets them be assigned to Image.Source.
        /// </summary>
        private static OnPlatform<ImageSource> GetImageSource(string key)
        {
            return GetResourceValue<OnPlatform<ImageSource>>(key);
        }

        private static T GetResourceValue<T>(string key)
        {
            // Looks only in Application.Current.Resources; a value of another type throws
            // InvalidCastException, and a missing key makes the lookup fail.
            return (T)Application.Current.Resources[key];
        }
        #endregion
    }
}
