/*
 * Shows the images linked to one expense or mileage entry as a grid of picture view models. It
 * combines images already on the server with local captures from the attachment manager. Server
 * images are downloaded while online, and a placeholder is shown when offline or when a download
 * fails. Initialize must run before OnAppearing, because LoadData reads Expense. Outside review
 * mode the first grid item is an "add" tile, and the selection and delete logic skip it. New
 * photos arrive through media picker events, are saved by the captures manager and appended to
 * Pictures, and an ImageUploadFinished message rebuilds the whole grid.
 */
using Autofac;
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Interfaces;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Services;
using Galdetec.App.ViewModels.NavigationParameters;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels
{
    public class AttachmentsViewModel : GaldetecBaseViewModel, IParametizableViewModel<AttachementsParameters>
    {
        #region Attributes

        private readonly IAttachmentManager _attachmentManager;
        private readonly IConnectivityManager _connectivityManager;
        private readonly IMediaPicker _mediaPicker;
        private readonly IImageManager _imageManager;
        private readonly ICapturesManager _capturesManager;
        private readonly IImageDownloaderManager _imageDownloaderManager;

        /// <summary>
        /// File paths already handled by CaptureImage; a path that arrives a second time is
        /// ignored, so repeated capture events for the same file add only one picture.
        /// </summary>
        private List<string> _capturedImages;

        private bool _canDeleteImages;
        private bool _canSelectImages;

        private SummarizedExpense _expense;
        private EntityTypeEnum _entityType;

        /// <summary>
        /// Flipped by each run of SelectImagesCommand; starting at true means the first run turns
        /// selection mode on.
        /// </summary>
        private bool _selectableImages = true;

        private ICommand _imageSourceSelectorTakeCaptureCommand;
        private ICommand _imageSourceSelectorPickCaptureCommand;

        private ObservableCollection<PictureViewModel> _picture;

        private bool _isReview;
        #endregion

        #region Commands

        public ICommand ImageTapCommand { get; set; }
        public ICommand ShowModalCommand { get; set; }
        public ICommand DeleteCommand { get; set; }
        public ICommand SelectImagesCommand { get; set; }

        public ICommand TakePictureCommand { get; set; }
        public ICommand PickPictureCommand { get; set; }
        public ICommand CancelAddPictureCommand { get; set; }
        #endregion

        #region Properties

        public SummarizedExpense Expense
        {
            get => _expense;
            private set
            {
                if (Equals(_expense, value))
                    return;

                _expense = value;

                OnPropertyChanged(nameof(Expense));
            }
        }

        public EntityTypeEnum EntityType
        {
            get => _entityType;
            private set
            {
                if (_entityType == value)
                    return;

                _entityType = value;
                OnPropertyChanged(nameof(EntityType));
            }
        }

        public ICommand ImageSourceSelectorTakeCaptureCommand
        {
            get => _imageSourceSelectorTakeCaptureCommand;
            set
            {
                if (Equals(_imageSourceSelectorTakeCaptureCommand, value))
                    return;

                _imageSourceSelectorTakeCaptureCommand = value;

                OnPropertyChanged(nameof(ImageSourceSelectorTakeCaptureCommand));
            }
        }

        public ICommand ImageSourceSelectorPickCaptureCommand
        {
            get => _imageSourceSelectorPickCaptureCommand;
            set
            {
                if (Equals(_imageSourceSelectorPickCaptureCommand, value))
                    return;

                _imageSourceSelectorPickCaptureCommand = value;

                OnPropertyChanged(nameof(ImageSourceSelectorPickCaptureCommand));
            }
        }

        public ObservableCollection<PictureViewModel> Pictures
        {
            get => _picture;
            set
            {
                if (Equals(Pictures, value))
                    return;

                _picture = value;
                OnPropertyChanged(nameof(Pictures));
            }
        }

        /// <summary>
        /// The setter returns early when the value is unchanged, so ShowDeleteItem or
        /// HideDeleteItem is sent only on a real change.
        /// </summary>
        public bool CanDelete
        {
            get => _canDeleteImages;
            set
            {
                if (_canDeleteImages == value)
                    return;

                _canDeleteImages = value;
                OnPropertyChanged(nameof(CanDelete));

                if (value)
                    MessagingCenter.Send<object>(this, "ShowDeleteItem");
                else
                    MessagingCenter.Send<object>(this, "HideDeleteItem");
            }
        }

        /// <summary>
        /// Like CanDelete, this sends ShowSelectItem or HideSelectItem only when the value actually
        /// changes.
        /// </summary>
        public bool CanSelectImages
        {
            get => _canSelectImages;
            set
            {
                if (_canSelectImages == value)
                    return;

                _canSelectImages = value;
                OnPropertyChanged(nameof(CanSelectImages));

                if (value)
                    MessagingCenter.Send<object>(this, "ShowSelectItem");
                else
                    MessagingCenter.Send<object>(this, "HideSelectItem");
            }
        }

        public bool IsReview
        {
            get => _isReview;
            set
            {
                if (_isReview == value)
                    return;

                _isReview = value;
                OnPropertyChanged(nameof(IsReview));
            }
        }
        #endregion

        #region Constructor
        public AttachmentsViewModel(IAttachmentManager attachmentManager, IConnectivityManager connectivityManager, IMediaPicker mediaPicker, 
                                    IImageManager imageManager, ICapturesManager capturesManager, IProfileManager profileManager,
                                    IImageDownloaderManager imageDownloaderManager) : base(profileManager)
        {
            _attachmentManager = attachmentManager;
            _connectivityManager = connectivityManager;
            _mediaPicker = mediaPicker;
            _imageManager = imageManager;
            _capturesManager = capturesManager;
            _imageDownloaderManager = imageDownloaderManager;
            _capturedImages = new List<string>();

            ConfigCommands();
            Subscriptions();

            // ConfigCommands set both flags to false, which equals their default, so those setters
            // returned early without notifying or messaging; these calls let bindings read the
            // initial values.
            OnPropertyChanged(nameof(CanDelete));
            OnPropertyChanged(nameof(CanSelectImages));
        }
        #endregion

        #region Commands

        private void ConfigCommands()
        {
            // The command parameter is cast to string; anything that is not a string becomes null,
            // and ShowPicture then shows the missing-image picture.
            ImageTapCommand = new Command(async (reloadImageSoruce) => await ShowPicture(reloadImageSoruce as string));
            ShowModalCommand = new Command(AddPicture);

            DeleteCommand = new Command(async (o) => await RemovePictures());

            // The flag alternates the mode. First run: CanDelete becomes true, all pictures except
            // the first become selectable, and the flag becomes false. Second run: CanDelete
            // becomes false, selectability is cleared, and the flag is true again.
            SelectImagesCommand = new Command(() =>
            {
                CanDelete = _selectableImages;
                SetAllSelectables(_selectableImages);
                _selectableImages = !_selectableImages;
            });

            CanDelete = false;
            CanSelectImages = false;

            // Resets ModalType to close the floating source selector before the picker opens.
            ImageSourceSelectorTakeCaptureCommand = new Command(async () =>
            {
                ModalType = FloatingModalTypeEnum.None;
                await TakePicture();
            });

            ImageSourceSelectorPickCaptureCommand = new Command(async () =>
            {
                ModalType = FloatingModalTypeEnum.None;
                await PickPicture();
            });
        }

        private void Subscriptions()
        {
            // Rebuilds the grid after an upload finishes, so pictures that were pending pick up
            // their new state.
            SubscribeToEvent<ImageUploadFinished>(async msg => await LoadData());
        }
        #endregion

        #region LifeCycle
        /// <summary>
        /// Null or any SummarizedExpense that is neither Expense nor Mileage matches none of the
        /// type patterns and gives EntityTypeEnum.None.
        /// </summary>
        public void Initialize(AttachementsParameters parameters)
        {
            Expense = parameters.Expense;
            IsReview = parameters.IsReview;

            switch (Expense)
            {
                case Expense _:
                    EntityType = EntityTypeEnum.Expense;
                    break;
                case Mileage _:
                    EntityType = EntityTypeEnum.Mileage;
                    break;
                default:
                    EntityType = EntityTypeEnum.None;
                    break;
            }
        }

        /// <summary>
        /// Because this is async void, the caller does not wait for LoadData, and an exception
        /// thrown after the first await is not returned to it.
        /// </summary>
        public override async void OnAppearing()
        {
            base.OnAppearing();

            await LoadData();
        }
        #endregion

        #region LoadData

        /// <summary>
        /// Rebuilds Pictures from scratch. Server attached images come first, then local files for
        /// this expense, then a second pass refreshes the server image paths.
        /// </summary>
        private async Task LoadData()
        {
            InitializeEmptyPicturesGrid();
            // Keeps the collection instance this run is filling. Another LoadData, for example
            // from ImageUploadFinished, can replace Pictures during the awaits below.
            var pictures = Pictures;

            foreach (var attachedImage in Expense.AttachedImages)
            {
                var imagePath = attachedImage.ImagePath;

                ImageSource source;

                // An empty path gives the alert picture. A path reached online with a successful
                // download gives the downloaded bytes. Any other case gives the disconnected
                // picture.
                if (!string.IsNullOrWhiteSpace(imagePath))
                {
                    if (_connectivityManager.IsNetworkAvailable)
                    {
                        try
                        {
                            var bytes = await _imageDownloaderManager.GetImageAsByteArray(imagePath);
                            // The lambda opens a new MemoryStream over the same byte array each
                            // time the source is read.
                            source = ImageSource.FromStream(() => new MemoryStream(bytes));
                        }
                        catch (Exception)
                        {
                            // An unreachable host shows the same picture as being offline.
                            source = ImageSource.FromFile("image_disconnected.png");
                        }
                    }
                    else
                    {
                        source = ImageSource.FromFile("image_disconnected.png");
                    }
                }
                else
                {
                    source = ImageSource.FromFile("red_alert_expense.png");
                }

                // Server images have no local file, so they get a fresh FileId; AttachedImageId
                // links them back to Expense.AttachedImages for deletion.
                pictures.Add(new PictureViewModel
                {
                    Command = ImageTapCommand,
                    Source = source,
                    FileId = Guid.NewGuid(),
                    AttachedImageId = attachedImage.ExternalId,
                    State = FileState.Attached,
                    ReloadImageSource = imagePath
                });
            }

            // Local files use AttachedImageId 0, which keeps RemovePictures from treating them as
            // server images.
            foreach (var fileInfo in _attachmentManager.GetFiles(Expense.Id))
            {
                var fileState = GetFileState(fileInfo.ImageState);

                pictures.Add(new PictureViewModel
                {
                    Command = ImageTapCommand,
                    Source = fileInfo.ImageSource,
                    FileId = fileInfo.FileId,
                    AttachedImageId = 0,
                    State = fileState,
                    Filename = fileInfo.FileName,
                    ReloadImageSource = fileInfo.FileName
                });
            }

            // If another LoadData replaced Pictures meanwhile, this run's collection is stale, so
            // it stops before changing flags or paths.
            if (pictures != Pictures)
                return;

            // Count > 1 because the first item is the add tile. For example, the tile plus one
            // image gives 2, which is true. Review mode forces false.
            CanSelectImages = Pictures.Count > 1 && !IsReview;

            await ReloadImagePaths();
        }

        /// <summary>
        /// While online, asks the attachment manager for a current path for each server image and
        /// downloads it again. Offline, it keeps the stored path and shows the disconnected
        /// picture. Empty paths are skipped, so those pictures keep the alert image.
        /// </summary>
        private async Task ReloadImagePaths()
        {
            var isNetworkAvailable = _connectivityManager.IsNetworkAvailable;

            foreach (var attachedImage in Expense.AttachedImages)
            {
                var imagePath = isNetworkAvailable ? await _attachmentManager.UpdateAttachedImagePath(attachedImage) : attachedImage.ImagePath;

                if (!string.IsNullOrWhiteSpace(imagePath))
                {
                    // Matches by ExternalId, so this runs only for pictures created from server
                    // images in LoadData.
                    var picture = Pictures.FirstOrDefault(p => p.AttachedImageId == attachedImage.ExternalId);

                    if (picture != null)
                    {
                        if (isNetworkAvailable)
                        {
                            try
                            {
                                var bytes = await _imageDownloaderManager.GetImageAsByteArray(imagePath);
                                picture.Source = ImageSource.FromStream(() => new MemoryStream(bytes));
                            }
                            catch (Exception)
                            {
                                picture.Source = ImageSource.FromFile("image_disconnected.png");
                            }
                        }
                        else
                        {
                            picture.Source = ImageSource.FromFile("image_disconnected.png");
                        }

                        // Tapping later uses this refreshed path in ShowPicture.
                        picture.ReloadImageSource = imagePath;
                    }
                }
            }
        }

        /// <summary>
        /// New, Uploading and Failing files are still pending locally and map to NotAttached.
        /// Succesful maps to Attached. Any other state maps to Failed.
        /// </summary>
        private FileState GetFileState(ImageState state)
        {
            switch (state)
            {
                case ImageState.New:
                case ImageState.Uploading:
                case ImageState.Failing:
                    return FileState.NotAttached;
                case ImageState.Succesful:
                    return FileState.Attached;
                default:
                    return FileState.Failed;
            }
        }

        private void SetAllSelectables(bool selectable)
        {
            // Pictures must be non-empty, because First throws on an empty sequence. The first
            // item stays unselectable.
            var first = Pictures.First();

            foreach (var picture in Pictures)
            {
                if (picture != first)
                {
                    picture.IsSelectable = selectable;
                }
            }
        }

        public void InitializeEmptyPicturesGrid()
        {
            // Assigning a new collection, instead of clearing the old one, raises PropertyChanged
            // and lets a running LoadData detect that it is stale.
            Pictures = new ObservableCollection<PictureViewModel>();

            if (!IsReview)
            {
                Pictures.Add(new PictureViewModel
                {
                    Command = ShowModalCommand,
                    Source = new FileImageSource()
                    {
                        File = "new_image.png"
                    },
                    IsSelected = false
                });
            }

            // A fresh grid holds at most the add tile, so this always resets CanSelectImages to
            // false until pictures are added.
            CanSelectImages = Pictures.Count > 1;
        }

        private async Task RemovePictures()
        {
            // These LINQ queries are deferred and run against Pictures each time they are
            // enumerated. selectedPictures is the selected pictures except the first item.
            var toShow = Pictures.Where(p => p != Pictures.First());
            var toHide = toShow.Where(p => !p.IsSelected);
            var selectedPictures = toShow.Except(toHide);

            // At least one selected picture other than the first must exist. Otherwise the user is
            // told to select an image.
            if (Pictures.Any(p => p.IsSelected && p != Pictures.First()))
            {
                if (await ShowNotification(LiteralsHelper.GetLiteral("SavedExpensesPage_Remove"), LiteralsHelper.GetLiteral("AttachmentsPage_Remove_Images"), LiteralsHelper.GetLiteral("SavedExpensesPage_Accept"), LiteralsHelper.GetLiteral("SavedExpensesPage_Cancel")))
                {
                    foreach (var selectedPicture in selectedPictures)
                    {
                        // Pending or failed local files are removed through the attachment
                        // manager. Attached server images with a positive id are removed from the
                        // expense's list. Any other picture is only dropped from the grid.
                        if ((selectedPicture.State == FileState.NotAttached || selectedPicture.State == FileState.Failed))
                        {
                            _attachmentManager.Remove(selectedPicture.FileId);
                        }
                        else if (selectedPicture.State == FileState.Attached && selectedPicture.AttachedImageId > 0)
                        {
                            RemovePicureFromAttachedImagesList(selectedPicture);
                        }
                    }

                    // The argument is built from the old Pictures before the setter runs, so
                    // selectedPictures is still evaluated against the old collection.
                    Pictures = new ObservableCollection<PictureViewModel>(Pictures.Where(x => !selectedPictures.Contains(x)));

                    CanSelectImages = Pictures.Count > 1;
                    // Leaves selection mode after deleting. _selectableImages is not reset here,
                    // so the next SelectImagesCommand run follows its current value.
                    CanDelete = false;
                }
            }
            else
            {
                await ShowNotification(LiteralsHelper.GetLiteral("SavedExpensesPage_Remove"), LiteralsHelper.GetLiteral("AttachmentsPage_Need_Select_Image"), LiteralsHelper.GetLiteral("ReportProblemPage_Accept"), null);
            }
        }

        private void RemovePicureFromAttachedImagesList(PictureViewModel selectedPicture)
        {
            var removedAttachedImage = Expense.AttachedImages.FirstOrDefault(a => a.ExternalId == selectedPicture.AttachedImageId);
            if (removedAttachedImage != null)
            {
                // Assigns a deferred Where over the previous sequence, so the removal is applied
                // each time AttachedImages is enumerated.
                Expense.AttachedImages = Expense.AttachedImages.Where(x => x != removedAttachedImage);
            }
        }

        /// <summary>
        /// A multicapture-certified profile goes straight to the camera. Because that task is not
        /// awaited, its faults are only written to the console. Other profiles get the source
        /// selector modal, whose buttons use the ImageSourceSelector commands.
        /// </summary>
        private void AddPicture()
        {
            if (ProfileManager.GetActiveProfile().MulticaptureCertified)
            {
                TakePicture().ContinueWith(t =>
                       Console.WriteLine(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
            }
            else
            {
                ModalType = FloatingModalTypeEnum.ImageSourceSelectorWithoutManual;
            }
        }

        private async Task ShowPicture(string imageSource)
        {
            // Opens the viewer in review mode, or outside delete mode when pictures exist. In
            // selection mode CanDelete is true, so a tap does not open it.
            if ((CanSelectImages && !CanDelete) || IsReview)
            {
                // A null or empty provider is replaced by an empty string.
                var parameters = new ExpenseImageParameters() { Provider = !string.IsNullOrEmpty(Expense.Provider) ? Expense.Provider : "" };

                if (!string.IsNullOrWhiteSpace(imageSource))
                {
                    // Absolute http or https paths are downloaded. Any other non-blank value is
                    // treated as a local file name and resolved by the image manager.
                    if (Uri.TryCreate(imageSource, UriKind.Absolute, out Uri uri)
                            && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                    {
                        if (_connectivityManager.IsNetworkAvailable)
                        {
                            try
                            {
                                var bytes = await _imageDownloaderManager.GetImageAsByteArray(imageSource);
                                parameters.ExpenseImage = ImageSource.FromStream(() => new MemoryStream(bytes));
                            }
                            catch (Exception)
                            {
                                parameters.ExpenseImage = ImageSource.FromFile("image_disconnected.png");
                            }
                        }
                        else
                        {
                            parameters.ExpenseImage = ImageSource.FromFile("image_disconnected.png");
                        }
                    }
                    else
                    {
                        var image = _imageManager.GetImageSource(imageSource);
                        parameters.ExpenseImage = image;
                    }
                }
                else
                {
                    parameters.ExpenseImage = ImageSource.FromFile("red_alert_expense.png");
                }

                await Navigation.PushAsync<ShowImageViewModel, ExpenseImageParameters>(parameters);
            }
        }

        /// <summary>
        /// Raises the pending captures counter and hooks both picker events before opening the
        /// camera. Whichever event fires first removes both handlers.
        /// </summary>
        public async Task TakePicture()
        {
            _capturesManager.IncreasePendingCapturesCounter();
            _mediaPicker.OnMediaCaptured += CaptureImage;
            _mediaPicker.OnMediaCanceled += CancelCapture;

            await _mediaPicker.CapturePicture();
        }

        /// <summary>
        /// Same sequence as TakePicture, but opens the gallery picker instead of the camera.
        /// </summary>
        public async Task PickPicture()
        {
            _capturesManager.IncreasePendingCapturesCounter();
            _mediaPicker.OnMediaCaptured += CaptureImage;
            _mediaPicker.OnMediaCanceled += CancelCapture;

            await _mediaPicker.PickPicture();
        }

        /// <summary>
        /// Undoes what TakePicture or PickPicture set up: it removes both handlers and lowers the
        /// pending captures counter.
        /// </summary>
        private void CancelCapture(object sender, object e)
        {
            if (_mediaPicker != null)
            {
                _mediaPicker.OnMediaCaptured -= CaptureImage;
                _mediaPicker.OnMediaCanceled -= CancelCapture;
                _capturesManager.DecreasePendingCapturesCounter();
            }
        }

        /// <summary>
        /// This is an async void event handler, so its exceptions do not reach the picker. A path
        /// already in _capturedImages returns at once.
        /// </summary>
        private async void CaptureImage(object sender, MediaPickerArgs mediaPickerArgs)
        {
            var filename = mediaPickerArgs.FileResultPath;
            if (_capturedImages.Contains(filename))
                return;

            _capturedImages.Add(filename);

            // Handlers are removed before the await on SaveCapture, so picker events raised while
            // saving no longer reach this instance.
            if (_mediaPicker != null)
            {
                _mediaPicker.OnMediaCaptured -= CaptureImage;
                _mediaPicker.OnMediaCanceled -= CancelCapture;
            }

            // The capture is stored as an attached file for Expense, and its FileId and FileName
            // feed the new picture.
            var capture = await _capturesManager.SaveCapture(mediaPickerArgs, ImageType.Attached_File, Expense);
            var attachedImageSource = _imageManager.GetImageSource(capture.FileName);

            // The new picture starts as NotAttached; a later ImageUploadFinished reload shows its
            // updated state.
            Pictures.Add(new PictureViewModel { Command = ImageTapCommand, FileId = capture.FileId, Source = attachedImageSource, State = FileState.NotAttached, Filename = capture.FileName, ReloadImageSource = capture.FileName });

            // With the add tile present, adding a picture makes the count at least 2, so selection
            // becomes available.
            CanSelectImages = Pictures.Count > 1;
        }
        #endregion
    }
}
