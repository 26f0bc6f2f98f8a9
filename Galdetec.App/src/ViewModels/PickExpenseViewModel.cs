/*
 * Opens the device picture picker as soon as the page appears and turns a picked image into a new
 * local expense with a receipt upload queued for it. OnAppearing schedules PickPicture on the main
 * thread, and PickPicture subscribes PickedImage and CanceledPick to the picker's events before it
 * starts the pick. Whichever handler fires first unsubscribes both handlers and clears IsRunning.
 * On success the page moves to the saved expenses list, saves a placeholder expense, and hands the
 * image together with that saved expense to the upload manager. On cancel it returns to the root
 * page.
 */
using System;
using Autofac;
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Interfaces;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Services;
using Xamarin.Forms;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Synchronization;
using Device = Xamarin.Forms.Device;

namespace Galdetec.App.ViewModels
{
    public class PickExpenseViewModel : GaldetecBaseViewModel
    {
        #region Private fields

        private readonly IMediaPicker _mediaPicker;
        private readonly ISynchronizer _synchronizer;
        private readonly IExpenseRepository _expenseRepository;
        private readonly IImageUploadManager _imageUploadManager;
        private readonly ITimeHandler _timeHandler;

        /// <summary>
        /// Starts as true so the busy state already shows before the picker opens.
        /// </summary>
        private bool _isRunning = true;

        #endregion

        #region Public properties

        public bool IsRunning
        {
            get => _isRunning;
            set
            {
                if (_isRunning == value)
                {
                    return;
                }

                _isRunning = value;
                OnPropertyChanged(nameof(IsRunning));
            }
        }

        #endregion

        public PickExpenseViewModel(IMediaPicker mediaPicker,
                                    ISynchronizer synchronizer,
                                    IExpenseRepository expenseRepository,
                                    IImageUploadManager imageUploadManager,
                                    IProfileManager profileManager,
                                    ITimeHandler timeHandler) : base(profileManager)
        {
            _mediaPicker = mediaPicker;
            _synchronizer = synchronizer;
            _expenseRepository = expenseRepository;
            _imageUploadManager = imageUploadManager;
            _timeHandler = timeHandler;
        }


        public override void OnAppearing()
        {
            base.OnAppearing();
            // Runs the pick as a queued main-thread action, after OnAppearing has returned.
            Device.BeginInvokeOnMainThread(PickPicture);
        }


        #region Public methods

        public async void PickPicture()
        {
            if (_mediaPicker != null)
            {
                IsRunning = true;
                // These subscriptions are paired with the removals in PickedImage and
                // CanceledPick. Each call to PickPicture adds the handlers again.
                _mediaPicker.OnMediaCaptured += PickedImage;
                _mediaPicker.OnMediaCanceled += CanceledPick;

                await _mediaPicker.PickPicture();
            }
        }


        #endregion

        #region Private methods
        private async void PickedImage(object sender, MediaPickerArgs e)
        {
            // Navigation happens first, before the expense is saved and the image is queued.
            Navigation.PushMain<SavedExpensesViewModel>();

            if (_mediaPicker != null)
            {
                IsRunning = false;
                _mediaPicker.OnMediaCaptured -= PickedImage;
                _mediaPicker.OnMediaCanceled -= CanceledPick;
            }

            // The new expense has only Local state and DateTime.MinValue as its date. The picked
            // image is its only content at this point.
            var summarizedExpense = new Expense
            {
                State = ExpenseStateEnum.Local,
                Date = DateTime.MinValue,
            };

            // The seed is hashed from the expense and the current UTC time, and the same seed is
            // passed to the upload below.
            summarizedExpense.Seed = summarizedExpense.GetDTOUniqueHash(true, _timeHandler.GetUTCDate());

            // The repository add runs inside the scope from CreateNoSynchronizationContext, and
            // that scope is disposed as soon as the add returns.
            using (_synchronizer.CreateNoSynchronizationContext())
            {
                summarizedExpense = _expenseRepository.Add(summarizedExpense, 0);
            }

            // The upload uses the expense returned by Add, not the instance built above, together
            // with the picked file's path and stream.
            var imageParams = new UploadImageParams
            {
                FileResultPath = e.FileResultPath,
                FileResultStream = e.FileResultStream,
                ImageType = ImageType.Receipt,
                SummarizedExpense = summarizedExpense,
                Seed = summarizedExpense.Seed
            };

            await _imageUploadManager.QueueImage(imageParams);

        }

        /// <summary>
        /// Navigation to the root is queued on the main thread. The handlers are then removed
        /// straight away, without waiting for that navigation.
        /// </summary>
        private async void CanceledPick(object sender, object e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Navigation.PushRootAsync();
            });

            if (_mediaPicker != null)
            {
                IsRunning = false;
                _mediaPicker.OnMediaCaptured -= PickedImage;
                _mediaPicker.OnMediaCanceled -= CanceledPick;
            }
        }

        #endregion
    }
}
