/*
 * A list cell for a summarized expense that shows a status animation chosen from three app
 * resources: spinner, OK or KO. Each time the binding context changes, the cell rebuilds its
 * delete or remove context action. It also picks the animation on the main thread by comparing the
 * expense's current state with its previous state. Appearing restarts the spinner when requested,
 * and tapping a failed item switches to a looping spinner. When the OK animation finishes, the
 * cell broadcasts "AnimationFinished" through MessagingCenter.
 */
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Helpers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuItemSavedExpenseTemplate : ViewCell
    {
        #region Properties

        /// <summary>
        /// Each resource is read once, when the cell is constructed. Going through
        /// OnPlatform&lt;string&gt; converts it to the value for the current platform.
        /// </summary>
        private string __spinnerAnimation =
            (string) (OnPlatform<string>) Application.Current.Resources["spinnerAnimation"];

        private string __okAnimation =
            (string) (OnPlatform<string>) Application.Current.Resources["okAnimation"];

        private string __koAnimation =
            (string) (OnPlatform<string>) Application.Current.Resources["koAnimation"];

        #endregion

        public MenuItemSavedExpenseTemplate()
        {
            InitializeComponent();
        }

        private string _spinnerAnimation
        {
            get => __spinnerAnimation;
            set
            {
                // Ordinal equality avoids raising PropertyChanged when the same animation string
                // is assigned again.
                if (string.Equals(__spinnerAnimation, value, StringComparison.Ordinal)) return;
                __spinnerAnimation = value;
                OnPropertyChanged();
            }
        }

        private string _okAnimation
        {
            get => __okAnimation;
            set
            {
                if (string.Equals(__okAnimation, value, StringComparison.Ordinal)) return;
                __okAnimation = value;
                OnPropertyChanged();
            }
        }

        private string _koAnimation
        {
            get => __koAnimation;
            set
            {
                if (string.Equals(__koAnimation, value, StringComparison.Ordinal)) return;
                __koAnimation = value;
                OnPropertyChanged();
            }
        }

        #region Events

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Cells bound to anything other than a MenuItemSummarizedExpense are left untouched.
            if (!(BindingContext is MenuItemSummarizedExpense item)) return;

            if (item.IsFakeRefreshingExpensesItem) refreshingView.OnAppearing();

            // Playback only resumes when the spinner is the loaded animation. A finished OK or KO
            // animation is not replayed.
            if (item.ShowAnimation && animationView.Animation == _spinnerAnimation)
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => { animationView.Play(); });
        }

        #endregion

        protected override void OnTapped()
        {
            base.OnTapped();

            var item = BindingContext as MenuItemSummarizedExpense;
            // The property pattern matches only a non-null item whose SummarizedExpense is
            // non-null and in the Failed state.
            if (item is

                {
                    SummarizedExpense: {State: ExpenseStateEnum.Failed}
                })
            {
                animationView.Animation = _spinnerAnimation;
                animationView.Loop = true;
            }
        }

        #region Private methods

        private async System.Threading.Tasks.Task ChangeColorAnimation()
        {
            // Fades from light gray to white over 2000 ms, writing each interpolated color into
            // the background element.
            await fullGrid.ColorTo(Color.LightGray, Color.White, c => background.Color = c, 2000);
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            // The sender's actions are cleared before one may be re-added. Without this, each
            // rebinding would stack another delete entry.
            if (BindingContext == null) return;

            var array = (ViewCell) sender;
            var item = array.BindingContext as MenuItemSummarizedExpense;
            array.ContextActions.Clear();

            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                // Null-conditionals pass nulls when there is no item or expense, and
                // LoadCorrectAnimation then changes nothing because currentState is null.
                LoadCorrectAnimation(item?.SummarizedExpense?.Id, item?.SummarizedExpense?.State,
                    item?.PreviousState);
            });

            // The label is "Delete" for an expense with no ReportId and "Remove" otherwise. The
            // command receives the item itself.
            if (item != null && item.CanDeleteItem)
                array.ContextActions.Add(new MenuItem
                {
                    Text = item?.SummarizedExpense?.ReportId == null
                        ? LiteralsHelper.GetLiteral("SavedExpensesPage_Delete")
                        : LiteralsHelper.GetLiteral("SavedExpensesPage_Remove"),
                    IconImageSource = "trash.png",
                    IsDestructive = true,
                    Command = item.DeleteCommand,
                    CommandParameter = item
                });
        }

        private void SetAnimationSpinner()
        {
            // Pausing before the animation is swapped stops the previous animation from continuing
            // to run.
            if (animationView.IsPlaying) animationView.Pause();
            animationView.Animation = _spinnerAnimation;
            animationView.Loop = true;
        }

        private void SetAnimationOK()
        {
            if (animationView.IsPlaying) animationView.Pause();
            animationView.Animation = _okAnimation;
            // Removing the handler before adding it keeps exactly one subscription across repeated
            // calls.
            animationView.OnFinish -= AnimationView_OnFinish;
            animationView.OnFinish += AnimationView_OnFinish;
            animationView.Loop = false;
        }

        private void AnimationView_OnFinish(object sender, EventArgs e)
        {
            MessagingCenter.Send(new object(), "AnimationFinished");
        }

        private void SetAnimationKO(bool setLastFrame)
        {
            if (animationView.IsPlaying) animationView.Pause();
            animationView.Animation = _koAnimation;
            animationView.Loop = false;
            // With setLastFrame, the segment from progress 1 to 1 shows the final KO frame at once
            // instead of playing it through.
            if (setLastFrame) animationView.PlayProgressSegment(1, 1);
        }

        private void LoadCorrectAnimation(int? id, ExpenseStateEnum? currentState, ExpenseStateEnum? previousState)
        {
            // With an unchanged state, an animation is set only if a different one is loaded, so
            // rebinding a recycled cell does not restart a running animation.
            if (currentState != null && currentState == previousState && currentState == ExpenseStateEnum.Sending)
            {
                if (animationView.Animation != _spinnerAnimation) SetAnimationSpinner();
            }
            else if (currentState != null && currentState == previousState && currentState == ExpenseStateEnum.Failed)
            {
                if (animationView.Animation != _koAnimation) SetAnimationKO(true);
            }
            else if (currentState != null && currentState == previousState && currentState == ExpenseStateEnum.Sent)
            {
                if (animationView.Animation != _okAnimation) SetAnimationOK();
            }

            // A state change to Sending always shows the spinner. Other changes only matter when
            // coming from Sending, Saved or Default: for example, Sending to Sent loads OK, while
            // Failed to Sent keeps the current animation.
            if (currentState != null && currentState != previousState)
            {
                if (currentState == ExpenseStateEnum.Sending)
                {
                    SetAnimationSpinner();
                }
                else if (previousState == ExpenseStateEnum.Sending || previousState == ExpenseStateEnum.Saved ||
                         previousState == ExpenseStateEnum.Default)
                {
                    // The KO animation is loaded without jumping to its last frame, so a fresh
                    // failure starts from the beginning.
                    if (currentState == ExpenseStateEnum.Failed)
                        SetAnimationKO(false);
                    else if (currentState == ExpenseStateEnum.Sent)
                        SetAnimationOK();
                }
            }
        }

        #endregion
    }
}
