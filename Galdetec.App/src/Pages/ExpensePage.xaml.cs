/*
 * Code-behind for an expense detail page that switches between a receipt image preview and the
 * extracted data fields while an expense is still pending automated extraction. OnAppearing builds
 * the toolbar from the view model's permission flags and sets which panel is shown, and several
 * handlers animate expenseHeader.HeightRequest to fit that panel. A tap on a field while pending
 * either explains the wait or offers to cancel the automated process, then collapses the preview
 * and focuses the tapped field. _isFirstTime and the visibility and height of the panels are state
 * shared by all these handlers.
 */
using System;
using System.Linq;
using Galdetec.App.Helpers;
using Galdetec.App.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Galdetec.App.Pages
{
    public partial class ExpensePage : GaldetecBaseContentPage
    {
        /// <summary>
        /// Length in milliseconds of every header-height animation and every fade, so a resize and
        /// its crossfade finish together.
        /// </summary>
        private const int AnimationDuration = 250;

        /// <summary>
        /// Cleared at the end of the first OnAppearing that has an ExpenseViewModel, so the
        /// pending-state panel setup runs only once and later appearances keep whichever panel the
        /// user had open.
        /// </summary>
        private bool _isFirstTime = true;
        private Constraint _showDataButtonYConstraint;
        /// <summary>
        /// Raises PropertyChanged so anything bound to it picks up the new constraint; set from
        /// ShowDataButton_PropertyChanged.
        /// </summary>
        public Constraint ShowDataButtonYConstraint
        {
            get => _showDataButtonYConstraint;
            set
            {
                // Assigning an equal value raises no notification.
                if (Equals(_showDataButtonYConstraint, value))
                    return;

                _showDataButtonYConstraint = value;
                OnPropertyChanged();
            }
        }

        public ExpensePage()
        {
            InitializeComponent();
            // Pages pushed above this one show a back button with no text.
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (BindingContext is ExpenseViewModel context)
            {
                // OnAppearing runs on every return to the page, so this guard stops the items
                // being added again; it also means they reflect the flags only as they were the
                // first time.
                if (!ToolbarItems.Any())
                {
                    if (context.CanMultiCapture)
                    {
                        ToolbarItems.Add(new ToolbarItem()
                        {
                            Text = LiteralsHelper.GetLiteral("AttachmentsPage_Title"),
                            Icon = "attach.png",
                            Order = ToolbarItemOrder.Secondary,
                            Command = context.AttachmentsCommand,
                            Parent = Parent,
                            StyleId = "btnAttach"
                        });
                    }

                    if (context.CanDelete)
                    {
                        ToolbarItems.Add(new ToolbarItem()
                        {
                            Text = LiteralsHelper.GetLiteral("SavedReportsPage_Delete"),
                            Icon = "trash.png",
                            Order = ToolbarItemOrder.Secondary,
                            Command = context.DeleteExpenseCommand,
                            Parent = Parent,
                            StyleId = "btnTrash"
                        });
                    }

                    if (context.CanUndoReconciliation)
                    {
                        ToolbarItems.Add(new ToolbarItem()
                        {
                            Text = LiteralsHelper.GetLiteral("ExpenseDetailPage_Unconciliate"),
                            Icon = "unconciliate.png",
                            Order = ToolbarItemOrder.Secondary,
                            Command = context.UndoConciliationCommand,
                            Parent = Parent,
                            StyleId = "btnUndoConciliation"
                        });
                    }
                }

                // While pending, the five data controls pulse on every appearance, and the first
                // appearance also hides the fields and currency sign behind the image preview and
                // the extracting label.
                if (context.IsPending)
                {
                    if (_isFirstTime)
                    {
                        OcrFieldsStack.IsVisible = false;
                        ExtractingReceiptDataLabel.IsVisible = true;
                        ImagePreviewStack.IsVisible = true;
                        currencySignStack.IsVisible = false;
                    }

                    StartBreathingAnimations();
                }
                else
                {
                    // Once extraction is no longer pending, the fields replace the preview on each
                    // appearance.
                    OcrFieldsStack.IsVisible = true;
                    ImagePreviewStack.IsVisible = false;
                }

                SetExpenseHeaderHeight(context);

                _isFirstTime = false;
            }

            // Resets the currency underline to its unselected look, undoing the selected style set
            // when the currency picker was opened.
            currencyBoxView.Style = GetPrincipalStyle();
        }

        /// <summary>
        /// Covers the same five controls as StopBreathingAnimations; a control added to one list
        /// needs adding to the other.
        /// </summary>
        private void StartBreathingAnimations()
        {
            ExtendedDatePicker.StartBreathingAnimation();
            TotalEntry.StartBreathingAnimation();
            Provider.StartBreathingAnimation();
            TIN.StartBreathingAnimation();
            InvoiceNumber.StartBreathingAnimation();
        }

        private void StopBreathingAnimations()
        {
            ExtendedDatePicker.StopBreathingAnimation();
            TotalEntry.StopBreathingAnimation();
            Provider.StopBreathingAnimation();
            TIN.StopBreathingAnimation();
            InvoiceNumber.StopBreathingAnimation();
        }

        private void CurrencySelectorButton_OnClicked(object sender, EventArgs e)
        {
            currencyBoxView.Style = GetSelectedItemStyle();

            // The picker is opened on the main thread; the underline stays highlighted until
            // OnAppearing resets it.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await currencyExtendedPicker.OpenPage();
            });
        }

        /// <summary>
        /// Finds the underline BoxView among the children of the sender's grandparent, else of its
        /// great-grandparent; either ancestor has to be a StackLayout or the cast throws.
        /// </summary>
        private void Entry_Focused(object sender, FocusEventArgs e)
        {
            var boxView = ((StackLayout)((View)sender).Parent.Parent).Children.FirstOrDefault(i => i is BoxView);
            if (boxView == null)
            {
                boxView = ((StackLayout)((View)sender).Parent.Parent.Parent).Children.FirstOrDefault(i => i is BoxView);
            }

            boxView.Style = GetSelectedItemStyle();
        }

        /// <summary>
        /// Same underline lookup as Entry_Focused, undone back to the principal style.
        /// </summary>
        private void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            var boxView = ((StackLayout)((View)sender).Parent.Parent).Children.FirstOrDefault(i => i is BoxView);
            if (boxView == null)
            {
                boxView = ((StackLayout)((View)sender).Parent.Parent.Parent).Children.FirstOrDefault(i => i is BoxView);

                var context = this.BindingContext as ExpenseViewModel;
                // Only on the great-grandparent branch, when the amount parses to a non-zero
                // decimal: "12.50" gives 12.50 and switches the currency sign to Body1BlackLeft,
                // while "0", "abc" or null leave its style as it is.
                if (context != null && context.AmmountStr != null && decimal.TryParse(context.AmmountStr, out var value) && value != 0)
                {
                    currencySignLbl.Style = (Style)Application.Current.Resources["Body1BlackLeft"];
                }
            }

            boxView.Style = GetPrincipalStyle();
        }

        private async void ShowDataClicked(object sender, EventArgs e)
        {
            // Grows the header from its current height to fit the fields plus the button, e.g. 400
            // + 48 = 448.
            var animation = new Animation((a) => expenseHeader.HeightRequest = a,
                expenseHeader.Height,
                OcrFieldsStack.Height + ShowDataButton.Height);

            animation.Commit(this, "ShowDataAnimation",
                length: AnimationDuration,
                easing: Easing.SinIn);

            // The height animation runs alongside this fade; the fields are made visible only
            // after the preview has faded out, then fade in over another 250 ms.
            await ImagePreviewStack.FadeTo(0, AnimationDuration);

            OcrFieldsStack.IsVisible = true;
            await OcrFieldsStack.FadeTo(1, AnimationDuration);

            ImagePreviewStack.IsVisible = false;
        }

        private void CancelBpoProcessHandler(object sender, EventArgs e)
        {
            CancelBpoProcess();
        }

        /// <summary>
        /// Ends the pending display: pulsing stops, the extracting label collapses to zero height
        /// while the header shrinks to the fields' height, and the preview, label and button fade
        /// out as the fields fade in. Without internet it returns at once, so nothing changes and
        /// animationCallback never runs.
        /// </summary>
        private async void CancelBpoProcess(Action animationCallback = null)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                return;

            StopBreathingAnimations();

            MergeBankMovement.IsVisible = false;

            var animationExtractingReceiptDataLabel = new Animation((a) => ExtractingReceiptDataLabel.HeightRequest = a,
                ExtractingReceiptDataLabel.Height, 0);

            var animationExpenseHeaderHeight = new Animation((a) => expenseHeader.HeightRequest = a,
                expenseHeader.Height, OcrFieldsStack.Height);

            var parentAnimation = new Animation();
            // Both children span 0 to 1, so the label collapse and header resize run in parallel
            // over the whole duration.
            parentAnimation.Add(0, 1, animationExtractingReceiptDataLabel);
            parentAnimation.Add(0, 1, animationExpenseHeaderHeight);

            parentAnimation.Commit(this, "cancelBpoProcessAnimation",
                length: AnimationDuration,
                easing: Easing.SinIn,
                finished: (a, b) =>
                {
                    // Runs after both height animations end; ShowProcessingNotification uses it to
                    // focus a field once the layout has settled.
                    animationCallback?.Invoke();
                }
            );

            // The three fades are started without awaiting so they run together; only the fields'
            // fade-in is awaited, and all share the same duration.
            _ = ShowDataButton.FadeTo(0, AnimationDuration);
            _ = ImagePreviewStack.FadeTo(0, AnimationDuration);
            _ = ExtractingReceiptDataLabel.FadeTo(0, AnimationDuration);
            await OcrFieldsStack.FadeTo(1, AnimationDuration);

            // Faded elements are hidden afterwards so they stop taking layout space.
            ImagePreviewStack.IsVisible = false;
            ExtractingReceiptDataLabel.IsVisible = false;
            ShowDataButton.IsVisible = false;

            OcrFieldsStack.IsVisible = true;

        }

        /// <summary>
        /// The tap parameter is matched against the control names via nameof, so it must equal one
        /// of those strings exactly; null or any other value focuses the first empty field instead.
        /// </summary>
        void FocusEntry(string entryTapped = null)
        {
            switch (entryTapped)
            {
                case nameof(ExtendedDatePicker):
                    ExtendedDatePicker.Focus();
                    break;
                case nameof(TotalEntry):
                    TotalEntry.Focus();
                    break;
                case nameof(Provider):
                    Provider.Focus();
                    break;
                case nameof(TIN):
                    TIN.Focus();
                    break;
                case nameof(InvoiceNumber):
                    InvoiceNumber.Focus();
                    break;
                default:
                    FocusFirstEmptyEntry();
                    break;
            }
        }

        /// <summary>
        /// Checks in a fixed order: unset date (DateTime.MinValue), empty amount, then provider,
        /// TIN and invoice number only if visible. With a set date and empty amount, TotalEntry
        /// gets focus even if the provider is empty too; if nothing qualifies, no control is
        /// focused.
        /// </summary>
        void FocusFirstEmptyEntry()
        {
            if (BindingContext is ExpenseViewModel context)
            {
                if (context.Date == DateTime.MinValue)
                {
                    ExtendedDatePicker.Focus();
                }
                else if (string.IsNullOrWhiteSpace(context.AmmountStr))
                {
                    TotalEntry.Focus();
                }
                else
                {
                    if (context.ProviderVisible && string.IsNullOrWhiteSpace(context.ExpenseData.Provider))
                    {
                        Provider.Focus();
                    }
                    else if (context.TINVisible && string.IsNullOrWhiteSpace(context.ExpenseTIN))
                    {
                        TIN.Focus();
                    }
                    else if (context.InvoiceNumberVisible && string.IsNullOrWhiteSpace(context.ExpenseInvoiceNumber))
                    {
                        InvoiceNumber.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Both keys must exist in the application resources; these styles are swapped onto the
        /// underlines to mark focus.
        /// </summary>
        Style GetPrincipalStyle() =>
            (Style)Application.Current.Resources["PrincipalLineStyle"];

        Style GetSelectedItemStyle() =>
            (Style)Application.Current.Resources["SelectedItemLine"];

        /// <summary>
        /// Opens the data panel with the same sequence as ShowDataClicked: header grows to fields
        /// plus button, preview fades out, fields fade in.
        /// </summary>
        private async void TwoStatesButtonComponent_OpenClicked(object sender, EventArgs e)
        {
            var animation = new Animation((a) => expenseHeader.HeightRequest = a,
                expenseHeader.Height,
                OcrFieldsStack.Height + ShowDataButton.Height);

            animation.Commit(this, "ShowDataAnimation",
                length: AnimationDuration,
                easing: Easing.SinIn);

            await ImagePreviewStack.FadeTo(0, AnimationDuration);

            OcrFieldsStack.IsVisible = true;
            await OcrFieldsStack.FadeTo(1, AnimationDuration);

            ImagePreviewStack.IsVisible = false;
        }

        private async void TwoStatesButtonComponent_CloseClicked(object sender, EventArgs e)
        {
            // Reverse of opening: the header targets preview plus button, e.g. 300 + 48 = 348, the
            // fields fade out, then the preview is shown and fades in.
            var animation = new Animation((a) => expenseHeader.HeightRequest = a,
                expenseHeader.Height,
                ImagePreviewStack.Height + ShowDataButton.Height);

            animation.Commit(this, "ShowDataAnimation",
                length: AnimationDuration,
                easing: Easing.SinIn);

            await OcrFieldsStack.FadeTo(0, AnimationDuration);

            ImagePreviewStack.IsVisible = true;
            await ImagePreviewStack.FadeTo(1, AnimationDuration);

            OcrFieldsStack.IsVisible = false;
        }

        private void ShowDataButton_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // When the button's laid-out height changes, the header is sized to preview plus
            // button and the button is pinned to the bottom of its parent: parent 500 high, button
            // 48 gives Y = 452.
            if (e.PropertyName == nameof(ShowDataButton.Height))
            {
                expenseHeader.HeightRequest = ImagePreviewStack.Height + ShowDataButton.Height;
                this.ShowDataButtonYConstraint = Constraint.RelativeToParent((parent) => parent.Height - ShowDataButton.Height);

            }
        }

        /// <summary>
        /// Pending with the two-state component open gives fields plus button; pending with it
        /// closed or absent gives preview plus button; otherwise only the fields' height.
        /// </summary>
        private void SetExpenseHeaderHeight(ExpenseViewModel context)
        {
            if (context.IsPending)
            {
                if (this.ShowDataButton_TwoStatesButtonComponent?.IsOpen == true)
                {
                    expenseHeader.HeightRequest = OcrFieldsStack.Height + ShowDataButton.Height;
                }
                else
                {
                    expenseHeader.HeightRequest = ImagePreviewStack.Height + ShowDataButton.Height;
                }
            }
            else
            {
                expenseHeader.HeightRequest = OcrFieldsStack.Height;
            }
        }

        private void Entry_Tapped(object sender, EventArgs e)
        {
            // The gesture parameter carries the name of the tapped field for FocusEntry.
            if (e is TappedEventArgs tappedEventArgs)
            {
                var entryTapped = tappedEventArgs.Parameter as string;
                this.ShowProcessingNotification(entryTapped);
            }
        }

        /// <summary>
        /// Does nothing unless the expense is pending. With cancelling available, a confirm dialog
        /// is shown; otherwise only an informational alert.
        /// </summary>
        private async void ShowProcessingNotification(string entryTapped)
        {
            if ((BindingContext is ExpenseViewModel context) && context.IsPending)
            {
                if (context.IsCancelBPOProcessVisible)
                {
                    bool result = await this.DisplayAlert(LiteralsHelper.GetLiteral("ExpensePage_AutomatedProcessTitlePopUp"),
                                  LiteralsHelper.GetLiteral("ExpensePage_AutomatedProcessCancelBPOManuallyPopUp"),
                                  LiteralsHelper.GetLiteral("ExpensePage_AutomatedProcessAcceptPopUp"),
                                  LiteralsHelper.GetLiteral("ExpensePage_AutomatedProcessCancelPopUp"));

                    // DisplayAlert returns true when the accept button is tapped.
                    if (result)
                    {
                        this.CancelBpoProcess(() =>
                        {
                            this.FocusEntry(entryTapped);
                        });
                        // The command runs right after the cancel animation starts, without
                        // waiting for it, and also when CancelBpoProcess returned early for lack
                        // of internet.
                        context.CancelBPOProcessCommand.Execute(null);
                    }
                }
                else
                {
                    await this.DisplayAlert(LiteralsHelper.GetLiteral("ExpensePage_AutomatedProcessTitlePopUp"),
                                  LiteralsHelper.GetLiteral("ExpensePage_AutomatedProcessBodyPopUp"),
                                  LiteralsHelper.GetLiteral("CommonResources_Accept"));
                }
            }
        }
    }
}
