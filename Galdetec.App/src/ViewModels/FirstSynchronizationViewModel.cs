/*
 * Runs the first synchronization, or a resynchronization, while showing progress and rotating
 * advice cards. Initialize stores the parameters, and OnAppearing and OnActivated then resolve
 * them. OnActivated resets progress to zero, hooks the synchronizer's start event, marks the user
 * unsynchronized, starts the advice rotation, and then either starts synchronizing at once or
 * first waits until the synchronization queue, the image queue and the report downloads are all
 * idle. Progress events set two star-sized grid lengths and a percentage label. The finished event
 * sets the flag that stops the advice loop, removes the handlers, marks the user synchronized and
 * navigates to the root page.
 */
using Galdetec.App.Core;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.DTO;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Pages;
using Galdetec.App.Services;
using Galdetec.App.Synchronizers;
using Galdetec.App.ViewModels.NavigationParameters;
using Lottie.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Device = Xamarin.Forms.Device;

namespace Galdetec.App.ViewModels
{
    public class FirstSynchronizationViewModel : GaldetecBaseViewModel, IParametizableViewModel<FirstSynchronizationParameters>
    {
        /// <summary>
        /// Total star weight that the two progress bars share: the filled part takes the percentage
        /// and the empty part takes the remainder, so together they always sum to 100.
        /// </summary>
        private const double MAX_LENGTH = 100;
        private readonly ISynchronizer _synchronizer;
        private readonly IUserSynchronizedManager _userSynchronizedManager;
        private readonly IReportManager _reportManager;
        private readonly IReportToReviewManager _reportToReviewManager;
        private readonly IExpenseManager _expenseManager;
        private readonly IResourceManager _resourceManager;
        private readonly IImageUploadManager _imageUploadManager;
        private readonly IDelegationManager _delegationManager;

        /// <summary>
        /// Stays null until Initialize runs; a null value is treated as a resynchronization by
        /// IsResynchronization.
        /// </summary>
        private FirstSynchronizationParameters _parameters;

        public FirstSynchronizationViewModel(ISynchronizer synchronizer, IProfileManager profileManager, IUserSynchronizedManager userSynchronizedManager,
            IReportManager reportManager, IExpenseManager expenseManager, IReportToReviewManager reportToReviewManager,
            IResourceManager resourceManager, IImageUploadManager imageUploadManager, IDelegationManager delegationManager) : base(profileManager)
        {
            _synchronizer = synchronizer;
            _reportManager = reportManager;
            _reportToReviewManager = reportToReviewManager;
            _expenseManager = expenseManager;
            _userSynchronizedManager = userSynchronizedManager;
            _resourceManager = resourceManager;
            _imageUploadManager = imageUploadManager;
            _delegationManager = delegationManager;
        }

        private GridLength positiveProgress;

        public GridLength PositiveProgress
        {
            get { return positiveProgress; }
            set
            {
                if (Equals(positiveProgress, value))
                {
                    return;
                }

                positiveProgress = value;
                OnPropertyChanged(nameof(PositiveProgress));
            }
        }

        private GridLength negativeProgress;

        public GridLength NegativeProgress
        {
            get { return negativeProgress; }
            set
            {
                if (Equals(negativeProgress, value))
                {
                    return;
                }

                negativeProgress = value;
                OnPropertyChanged(nameof(NegativeProgress));
            }
        }

        private string progressStr;

        public string ProgressStr
        {
            get { return progressStr; }
            set
            {
                if (string.Equals(progressStr, value))
                {
                    return;
                }

                progressStr = value;
                OnPropertyChanged(nameof(ProgressStr));
            }
        }

        private bool isAnimation;

        public bool IsAnimation
        {
            get => isAnimation;
            set
            {
                if (isAnimation == value) return;
                isAnimation = value;
                OnPropertyChanged(nameof(IsAnimation));
            }
        }

        private IEnumerable<AdviceElement> adviceElements;

        private IEnumerable<AdviceElement> _adviceElements
        {
            get { return adviceElements; }
            set
            {
                if (Equals(adviceElements, value))
                {
                    return;
                }

                adviceElements = value;
                OnPropertyChanged(nameof(_adviceElements));
            }
        }

        /// <summary>
        /// Must be assigned before the advice rotation starts, because SetNextAdviceElement calls
        /// it on every displayed element.
        /// </summary>
        public IAdvicesHandler AdviceHandler;

        private bool syncFinished;

        /// <summary>
        /// Read by the advice loop before each element, so once synchronization finishes the loop
        /// ends after the current element's display time.
        /// </summary>
        private bool _syncFinished
        {
            get => syncFinished;
            set {
                if (syncFinished == value)
                {
                    return;
                }

                syncFinished = value;
                OnPropertyChanged(nameof(_syncFinished));
            }
        }

        private AdviceElement currentAdvice;

        private AdviceElement _currentAdvice
        {
            get => currentAdvice;
            set {
                if (Equals(currentAdvice, value))
                {
                    return;
                }

                currentAdvice = value;
                OnPropertyChanged(nameof(_currentAdvice));
            }
        }

        public void Initialize(FirstSynchronizationParameters parameters)
        {
            _parameters = parameters;
        }

        public override void OnAppearing()
        {
            // Resources are loaded into memory only for a first synchronization, not for a
            // resynchronization, and this happens before the base class's appearing logic runs.
            if (!IsResynchronization())
            {
                _resourceManager.LoadResourcesInMemory();
            }

            base.OnAppearing();
        }

        /// <summary>
        /// Becomes true once DelegateToUser has attached its wait handlers, so later calls made
        /// while sources are still busy attach nothing more; it is reset to false when everything
        /// is idle and synchronization starts.
        /// </summary>
        private bool _processFinishedNotified;

        public override async void OnActivated()
        {
            RefreshProgress(new ProgressState(0));

            var backToLoggedUser = _parameters?.BackToLoggedUser ?? false;
            // Hooked before any synchronization is started, so the progress and finished handlers
            // are attached as soon as the synchronizer reports that the full run has begun.
            _synchronizer.SynchronizationAllStarted += SubscribeSynchronizationEvents;
            _userSynchronizedManager.SetCurrentUserSynchronized(false);

            _adviceElements = ProfileManager.GetAdviceElements(backToLoggedUser);

            // The advice rotation is posted to the main thread and not awaited, so it runs
            // alongside the synchronization rather than before it.
            Device.BeginInvokeOnMainThread(async () => await StartTimerAsync());

            // The delegation path is taken when a delegated user exists or when returning to the
            // logged user; it waits for pending work to finish before synchronizing.
            if (_delegationManager.GetDelegatedUser() != null || backToLoggedUser)
            {
                _delegationManager.SetShowDelegationFinishedSyncMessage(true);
                await DelegateToUser();
            }
            else
            {
                await SynchronizeUserData();
            }
        }

        private async Task DelegateToUser()
        {
            // Synchronization starts only when all four sources are idle. Otherwise a one-shot
            // handler is attached for each busy source, and the synchronization queue is cleaned
            // first. Each handler detaches itself and calls this method again. For example, with
            // both queues busy, both handlers are attached and the flag becomes true. When the
            // sync queue empties, the re-entry finds the image queue still busy and attaches
            // nothing. When the image queue empties, all sources are idle, so the flag is reset
            // and synchronization runs.
            if (_synchronizer.IsSynchronizationQueueEmpty() && _imageUploadManager.IsImageQueueEmpty()
                                                            && !_reportManager.GettingApprovedReports()
                                                            && !_reportToReviewManager.GettingReportsToReview())
            {
                _processFinishedNotified = false;
                await SynchronizeUserData();
            }
            else
            {
                if (!_synchronizer.IsSynchronizationQueueEmpty() && !_processFinishedNotified)
                {
                    _synchronizer.CleanSynchronizationQueue();
                    _synchronizer.SynchronizationQueueEmpty += SynchronizationQueueEmpty;
                }

                if (!_imageUploadManager.IsImageQueueEmpty() && !_processFinishedNotified)
                {
                    _imageUploadManager.ImageQueueEmpty += ImageQueueEmpty;
                }
                if (_reportManager.GettingApprovedReports() && !_processFinishedNotified)
                {
                    _reportManager.EndGettingApprovedReports += EndGettingApprovedReports;
                }

                if (_reportToReviewManager.GettingReportsToReview() && !_processFinishedNotified)
                {
                    _reportToReviewManager.EndGettingReportsToReview += EndGettingReportsToReview;
                }
                _processFinishedNotified = true;
            }
        }

        private async void EndGettingApprovedReports(bool? areThereChangesInDatabase, bool? areThereMoreReportsAprovedToDownload)
        {
            // A freshly built delegate for the same instance method compares equal to the one that
            // was attached, so this removes the original subscription.
            _reportManager.EndGettingApprovedReports -= new Action<bool?, bool?>(EndGettingApprovedReports);
            await DelegateToUser();
        }

        private async void EndGettingReportsToReview(bool? areThereChangesInDatabase)
        {
            _reportToReviewManager.EndGettingReportsToReview -= new Action<bool?>(EndGettingReportsToReview);
            await DelegateToUser();
        }

        private async void SynchronizationQueueEmpty()
        {
            _synchronizer.SynchronizationQueueEmpty -= SynchronizationQueueEmpty;
            await DelegateToUser();
        }

        private async void ImageQueueEmpty()
        {
            _imageUploadManager.ImageQueueEmpty -= ImageQueueEmpty;
            await DelegateToUser();
        }

        private async Task SynchronizeUserData()
        {
            // A resynchronization restarts the full sync and then clears the reports to review,
            // the long-waiting expenses of the active profile's IdMaster (null when no profile is
            // active), and the expense bank movements. Any type other than the three handled here
            // skips synchronization but still runs both report checks below.
            if (IsResynchronization())
            {
                _synchronizer.ReSynchronizeAll();
                _reportToReviewManager.DeleteReportsToReviewByUserId();
                _expenseManager.DeleteAllExpensesWaitingToBeProcessedLongTime(ProfileManager.GetActiveProfile()?.IdMaster);
                _expenseManager.DeleteAllExpenseBankMovementsByProfileId();
            }
            else if (_parameters.FirstSynchronizationType == FirstSynchronizationType.SynchronizeAll)
            {
                _synchronizer.SynchronizeAll();
            }
            else if (_parameters.FirstSynchronizationType == FirstSynchronizationType.ImpersonationSynchronization)
            {
                _synchronizer.SynchronizeAll("impersonation");
            }

            // Both report checks run after every branch, and their busy state is what
            // DelegateToUser waits on during a later delegation.
            await _reportManager.CheckApprovedReports(1);
            await _reportToReviewManager.CheckReportsToReview(ReportsToReviewModeEnum.ReportsToAccept);
        }

        private bool IsResynchronization()
        {
            // Missing parameters count as a resynchronization, so the branches in
            // SynchronizeUserData that read _parameters are reached only when it is non-null.
            return _parameters == null || _parameters.FirstSynchronizationType == FirstSynchronizationType.ResynchronizeAll;
        }

        private void SubscribeSynchronizationEvents()
        {
            _synchronizer.SynchronizationProgress += RefreshProgress;
            _synchronizer.SynchronizationFinished += SynchronizationFinished;
        }

        private void SynchronizationFinished()
        {
            _syncFinished = true;
            _synchronizer.SynchronizationFinished -= SynchronizationFinished;
            _synchronizer.SynchronizationProgress -= RefreshProgress;
            // All three handlers are removed, so a later synchronization run no longer updates
            // this view model or navigates from it again.
            _synchronizer.SynchronizationAllStarted -= SubscribeSynchronizationEvents;
            _userSynchronizedManager.SetCurrentUserSynchronized(true);
            Device.BeginInvokeOnMainThread(() => Navigation.PushRootAsync());
        }

        private void RefreshProgress(ProgressState progressState)
        {
            // For example, Percentage 45 gives a filled bar of 45*, an empty bar of 55* and the
            // label "45%".
            var progress = Convert.ToDouble(progressState.Percentage);
            PositiveProgress = new GridLength(progress, GridUnitType.Star);
            NegativeProgress = new GridLength(MAX_LENGTH - progress, GridUnitType.Star);
            ProgressStr = $"{progressState.Percentage}%";
        }

        private async Task StartTimerAsync()
        {

            var elementPosition = 0;
            var numAdviceElements = _adviceElements.Count();
            // With no elements nothing is shown. With one element it is shown once and stays. With
            // more, each element is shown for its SecondsShowing seconds in order, wrapping around
            // until synchronization finishes.
            switch (numAdviceElements)
            {
                case 0:
                    return;
                case 1:
                    await SetNextAdviceElement(elementPosition, numAdviceElements);
                    break;
                default:
                    while (!_syncFinished)
                    {
                        await SetNextAdviceElement(elementPosition, numAdviceElements);
                        await Task.Delay(_currentAdvice.SecondsShowing * 1000);
                        elementPosition++;
                    }
                    break;
            }
        }

        private async Task SetNextAdviceElement(int elementPosition, int numAdviceElements)
        {
            // The position keeps increasing, and the modulo wraps it onto the list; for example,
            // with 3 elements position 4 selects index 1.
            _currentAdvice = _adviceElements.ElementAt(elementPosition % numAdviceElements);
            await AdviceHandler.SetNextAdviceElement(_currentAdvice.ImageUrl, _currentAdvice.Title, _currentAdvice.Text);
            // Compares only the text after the last dot, so "intro.v2.json" sets IsAnimation to
            // true and "intro.png" sets it to false.
            IsAnimation = _currentAdvice.ImageNameAndVersion.Split('.').Last() == "json";
        }

        public override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
