/*
 * Drives a camera screen where a captured image becomes a new scanned expense. An image arrives
 * through ProcessPictureCommand and is held as the preview. RetakePictureCommand clears the
 * preview, and AcceptPictureCommand processes it. Processing saves a new expense while
 * synchronization is suspended, queues the image for upload against that expense in the
 * background, and leaves the page. On appearing, IsRunning is set back to true, and the page
 * closes itself with a message when there is no network and the active profile has a certificate.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Services;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels
{
    public class CustomCameraViewModel : BaseViewModel
    {
        private readonly IProfileManager _profileManager;
        private readonly IConnectivityManager _connectivityManager;
        private readonly ISynchronizer _synchronizer;
        private readonly IExpenseRepository _expenseRepository;
        private readonly IImageUploadManager _imageUploadManager;
        private readonly ITimeHandler _timeHandler;
        private ICommand _processPictureCommand;

        public ICommand ProcessPictureCommand
        {
            get => _processPictureCommand;
            set
            {
                if (Equals(_processPictureCommand, value))
                {
                    return;
                }

                _processPictureCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand _retakePictureCommand;

        public ICommand RetakePictureCommand
        {
            get => _retakePictureCommand;
            set
            {
                if (Equals(_retakePictureCommand, value))
                {
                    return;
                }

                _retakePictureCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand _acceptPictureCommand;

        public ICommand AcceptPictureCommand
        {
            get => _acceptPictureCommand;
            set
            {
                if (Equals(_acceptPictureCommand, value))
                {
                    return;
                }

                _acceptPictureCommand = value;
                OnPropertyChanged();
            }
        }

        private byte[] _previewImage;

        public byte[] PreviewImage
        {
            get => _previewImage;
            set
            {
                // Equals on arrays compares references, so assigning a different array with
                // identical bytes still counts as a change and notifies.
                if (Equals(PreviewImage, value))
                {
                    return;
                }

                _previewImage = value;
                // PreviewImageVisible is computed from this field and has no setter, so its change
                // has to be raised here for bindings to refresh.
                OnPropertyChanged(nameof(PreviewImageVisible));
                OnPropertyChanged();
            }
        }

        public bool PreviewImageVisible => PreviewImage != null;

        /// <summary>
        /// Starts true, so a fresh instance reports running before OnAppearing runs.
        /// </summary>
        private bool _isRunning=true;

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
                OnPropertyChanged();
            }
        }

        public CustomCameraViewModel(IConnectivityManager connectivityManager,
            IProfileManager profileManager,
            ISynchronizer synchronizer,
            IExpenseRepository expenseRepository,
            IImageUploadManager imageUploadManager,
            ITimeHandler timeHandler)
        {
            _connectivityManager = connectivityManager;
            _profileManager = profileManager;
            _synchronizer = synchronizer;
            _expenseRepository = expenseRepository;
            _imageUploadManager = imageUploadManager;
            _timeHandler = timeHandler;
            // Command<byte[]> hands the command parameter through as the captured image bytes.
            ProcessPictureCommand = new Command<byte[]>(async (imageBytes) => await LoadPreview(imageBytes));
            RetakePictureCommand = new Command(async () => await RetakePicture());
            AcceptPictureCommand = new Command(async () => await AcceptPicture());
        }

        /// <summary>
        /// Uses whatever PreviewImage holds at the moment the command runs, which is null after a
        /// retake.
        /// </summary>
        private async Task AcceptPicture()
        {
            await ProcessPicture(PreviewImage);
        }

        private async Task RetakePicture()
        {
            PreviewImage = null;
            OnPropertyChanged("PreviewImageVisibe");
        }

        private async Task LoadPreview(byte[] imageBytes)
        {
                PreviewImage = imageBytes;
                OnPropertyChanged("PreviewImageVisibe");
        }
        private async Task ProcessPicture(byte[] imageBytes)
        {
            // Set to false before the expense is saved, and stays false after this page is popped;
            // only OnAppearing sets it back to true.
            IsRunning = false;

            Expense expense;
            // The expense is built and added while the scope returned by
            // CreateNoSynchronizationContext is open. Disposing that scope at the end of the using
            // block closes it.
            using (_synchronizer.CreateNoSynchronizationContext())
            {
                expense = new Expense
                {
                    State = ExpenseStateEnum.FromScan,
                    Date = DateTime.MinValue,
                };
                // The seed is derived from the new expense and the current UTC time. The same
                // value is passed into the upload parameters below.
                expense.Seed = DTO.EntityExtensions.GetDTOUniqueHash(expense, true, _timeHandler.GetUTCDate());

                // The instance returned by Add replaces the local one, so the queued upload refers
                // to what the repository returned.
                expense = _expenseRepository.Add(expense);
            }

            // The task is not awaited, so navigation back happens without waiting for the image to
            // be queued.
            Task.Run(async () =>
            {
                var uploadParams = new UploadImageParams()
                {
                    Image = imageBytes, ImageType = ImageType.Receipt, SummarizedExpense = expense, Seed = expense.Seed
                };
                await _imageUploadManager.QueueImage(uploadParams);
            });

            await Navigation.PopAsync();
        }
        public override void OnAppearing()
        {
            IsRunning = true;
            // Leaves only when both hold: no network and a certificate on the active profile.
            // Otherwise the camera stays open offline.
            if (!_connectivityManager.IsNetworkAvailable && _profileManager.GetActiveProfile().HasCert)
            {
                Toast(LiteralsHelper.GetLiteral("Capture_WithOutInternet"));
                Navigation.PopAsync();
            }
        }
    }
}
