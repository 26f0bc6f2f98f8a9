/*
 * Lets the user capture and crop an image. On Android it asks for the camera as soon as it is
 * built, and on each appearance it listens for the crop screen's accept and close messages. An
 * accepted image creates a placeholder ongoing expense, then queues the image for OCR upload in
 * the background, linked to that expense by its seed. A close message drops both subscriptions and
 * leaves the page.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Services;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace Galdetec.App.ViewModels
{
    public class AutoCropViewModel : GaldetecBaseViewModel
    {
        #region Fields

        private readonly IImageUploadManager _imageUploadManager;
        private readonly ISynchronizer _synchronizer;
        private readonly IExpenseRepository _expenseRepository;
        private readonly ITimeHandler _timeHandler;

        public ICommand CloseCommand => new Command(Close);

        #endregion

        public AutoCropViewModel(
            IImageUploadManager imageUploadManager,
            ISynchronizer synchronizer,
            IExpenseRepository expenseRepository,
            IProfileManager profileManager,
            ITimeHandler timeHandler) : base(profileManager)
        {
            IsBusy = false;
            _imageUploadManager = imageUploadManager;
            _synchronizer = synchronizer;
            _expenseRepository = expenseRepository;
            _timeHandler = timeHandler;

            // On Android the camera is requested by message when the view model is created, not
            // when the page appears.
            if (Device.RuntimePlatform == Device.Android)
                MessagingCenter.Send<object>(new object(), "OpenAndroidCamera");
        }

        #region -->METHODS

        /// <summary>
        /// Starts the pop without awaiting it.
        /// </summary>
        public void Close()
        {
            Navigation.PopAsync();
        }
        public override void OnAppearing()
        {
            base.OnAppearing();

            // Earlier subscriptions are removed first so repeated appearances do not register the
            // handlers twice.
            MessagingCenter.Unsubscribe<string>(this, "CloseAutoCrop");
            MessagingCenter.Unsubscribe<MemoryStream>(this, "AcceptAutoCrop");

            MessagingCenter.Subscribe<MemoryStream>(this, "AcceptAutoCrop", (img) =>
            {
                // IsBusy keeps a second accepted image from being stored while one is in progress.
                if (IsBusy)
                    return;

                IsBusy = true;

                var expense = new Expense
                {
                    State = ExpenseStateEnum.OnGoing,
                    Date = DateTime.MinValue // Dummy value. It will be updated when the OCR result arrives or the user fills it.
                };
                // The seed, built from the new expense and the current UTC time, links the stored
                // expense to its queued image.
                expense.Seed = expense.GetDTOUniqueHash(true, _timeHandler.GetUTCDate());

                // The placeholder is added inside the context returned by
                // CreateNoSynchronizationContext, which is disposed as soon as the add completes.
                using (_synchronizer.CreateNoSynchronizationContext())
                {
                    expense = _expenseRepository.Add(expense);
                }

                Task.Run(async () =>
                {
                    //This task cannot be canceled as the user leaves the see because we are in a partial creation account state.
                    var uploadImageParams = new UploadImageParams
                    {
                        Image = img.ToArray(),
                        ImageType = ImageType.PreCreation,
                        State = ImageState.OcrRequested,
                        SummarizedExpense = expense,
                        Seed = expense.Seed
                    };
                    await _imageUploadManager.QueueImage(uploadImageParams);
                });

                // Cleared right after the upload task is started, not when it finishes, so another
                // image can be accepted while uploads are still queuing.
                IsBusy = false;
            });

            MessagingCenter.Subscribe<string>(this, "CloseAutoCrop", (x) =>
            {
                // Both subscriptions are dropped before closing so later messages no longer reach
                // this view model.
                MessagingCenter.Unsubscribe<string>(this, "CloseAutoCrop");
                MessagingCenter.Unsubscribe<MemoryStream>(this, "AcceptAutoCrop");

                Close();
            });
        }

        #endregion
    }
}
