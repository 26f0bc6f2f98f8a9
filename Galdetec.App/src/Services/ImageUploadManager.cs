/*
 * Uploads captured expense images one at a time through the platform uploader and applies each
 * server response to the local image and expense records. QueueImage prepares and saves the image
 * bytes, stores an Image row and appends it to _pendingUploads. The collection's Add event starts
 * an upload when idle, and UploadFinished, raised by the uploader, removes the head so that the
 * Remove event starts the next one. _counterPendingCaptures counts captures whose outcome is still
 * open, and ImageQueueEmpty is raised only when that counter is zero and the queue is empty.
 * Startup requeues the active profile's images left in the Queued state.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure.Ioc;
using Galdetec.App.Core.Managers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Interfaces;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels.NavigationParameters;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using TinyMessenger;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;
using Image = Galdetec.App.Core.Backgrounding.Image;

namespace Galdetec.App.Services
{
    /// <summary>
    /// The image being uploaded stays at index 0 of _pendingUploads until UploadFinished removes
    /// it, so the queue is never empty while an upload is in flight.
    /// </summary>
    public class ImageUploadManager : IImageUploadManager, IStartable
    {
        private readonly IPlatformSpecificImageManager _platformSpecificImageManager;
        private readonly IImageManager _imageManager;
        private readonly IImageRepository _imageRepository;
        private readonly IExpenseRepository _expenseRepository;
        private readonly IPlatformUploader _platformUploader;
        private readonly ISynchronizer _synchronizer;
        private readonly IProfileManager _profileManager;
        private readonly ITinyMessengerHub _tinyMessengerHub;
        private readonly IAttachmentManager _attachmentManager;
        private readonly ISecureManager _secureManager;       
        private readonly IDeviceInfoProvider _deviceInfo;
        private readonly IToastNotifier _toast;
        private readonly ITimeHandler _timeHandler;        
        private readonly IExpenseManager _expenseManager;
        /// <summary>
        /// GetApiUrl appends relative paths directly to this prefix, so it must end with a
        /// separator for the resulting URLs to be well formed.
        /// </summary>
        private readonly string _baseUrl;
        /// <summary>
        /// True from the moment an Add starts an upload until a Remove leaves the queue empty; it
        /// stops a second Add from starting a parallel upload.
        /// </summary>
        private bool _isUploading;
        /// <summary>
        /// FIFO of images to upload, where index 0 is the one currently with the uploader; adding
        /// or removing items drives uploads through OnCollectionChanged.
        /// </summary>
        private ObservableCollection<Image> _pendingUploads = new ObservableCollection<Image>();
        /// <summary>
        /// Number of captures whose upload has no final outcome yet. It rises through
        /// IncreasePendingCapturesCounter, including once per requeued image, and falls on success
        /// or a terminal failure. While it is above zero, ImageQueueEmpty is held back even when
        /// the queue is empty.
        /// </summary>
        private int _counterPendingCaptures;
        /// <summary>
        /// Initialised with an empty handler so Invoke can be called without a null check.
        /// </summary>
        public event Action ImageQueueEmpty = () => { };

        public ImageUploadManager(string baseUrl,
            IAttachmentManager attachmentManager,
            ITinyMessengerHub tinyMessengerHub,
            IImageManager imageManager, 
            IImageRepository imageRepository, 
            IExpenseRepository expenseRepository,
            IPlatformUploader platformUploader,
            ISynchronizer synchronizer,
            IProfileManager profileManager,
            ISecureManager secureManager,            
            IDeviceInfoProvider deviceInfo,
            IToastNotifier toast,
            ITimeHandler timeHandler,
            IExpenseManager expenseManager, IPlatformSpecificImageManager platformSpecificImageManager)
        {
            _imageManager = imageManager;
            _imageRepository = imageRepository;
            _expenseRepository = expenseRepository;
            _platformUploader = platformUploader;
            _secureManager = secureManager;
            _synchronizer = synchronizer;
            _baseUrl = baseUrl;
            _profileManager = profileManager;
            _tinyMessengerHub = tinyMessengerHub;
            _attachmentManager = attachmentManager;
            _deviceInfo = deviceInfo;
            _toast = toast;
            _counterPendingCaptures = 0;
            _timeHandler = timeHandler;
            _expenseManager = expenseManager;
            _platformSpecificImageManager = platformSpecificImageManager;
            // Both subscriptions are made once here: every finished upload reported by the
            // platform uploader is handled by UploadFinished, and every change to the queue goes
            // through OnCollectionChanged.
            _pendingUploads.CollectionChanged += OnCollectionChanged;
            _platformUploader.UploadFinished += UploadFinished;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are handled; Reset, Replace and Move neither start nor advance
            // uploads.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
				{
                    // Starts an upload only when idle; if one is already running, the new item
                    // just waits behind the head. Example: with A at the head and uploading,
                    // adding B finds _isUploading true, so nothing starts until A is removed.
                    if (!_isUploading && _pendingUploads.Any())
                    {
                        _isUploading = true;
                        UploadImage(_pendingUploads[0]);
                    }

                    break;
				}
                // Fired when UploadFinished removes the finished head. The next item, if any, is
                // sent at once, before UploadFinished has processed the response that caused the
                // removal.
                case NotifyCollectionChangedAction.Remove:
				{
					if (_pendingUploads.Any())
					{
						UploadImage(_pendingUploads[0]);
					}
					else if (_counterPendingCaptures == 0)
					{
                        // The queue is drained and no captures are outstanding, so listeners are
                        // told the work is finished.
                        _isUploading = false;
                        ImageQueueEmpty.Invoke();
                    }
                    else
                    {
                        // Captures are still outstanding, so the manager goes idle but holds back
                        // ImageQueueEmpty; DecreasePendingCapturesCounter raises it later, once
                        // the counter reaches zero.
                        _isUploading = false;
                    }

                    break;
				}
            }
        }

        /// <summary>
        /// Reports empty only when no capture is pending and nothing is queued; because the
        /// in-flight image stays at index 0, an active upload counts as not empty.
        /// </summary>
        public bool IsImageQueueEmpty()
        {
            if (_counterPendingCaptures > 0)
            {
                return false;
            }
            return !_pendingUploads.Any();
        }

        public void IncreasePendingCapturesCounter()
        {
            _counterPendingCaptures++;
        }

        /// <summary>
        /// The counter never goes below zero. ImageQueueEmpty is raised whenever the queue is empty
        /// and the counter is zero after this call, including when the counter was already zero.
        /// </summary>
        public void DecreasePendingCapturesCounter()
        {
            if (_counterPendingCaptures > 0)
            {
                _counterPendingCaptures--;
            }

            if (!_pendingUploads.Any() && _counterPendingCaptures == 0)
            {
                ImageQueueEmpty.Invoke();
            }
        }

        /// <summary>
        /// Maps an image type to its upload endpoint, and related types share one: LabelImage and
        /// ProfileImage both post to Api/Expense. Types not listed yield an empty string.
        /// </summary>
        private string GetApiUrl(ImageType imageType)
        {
            switch (imageType)
            {
                case ImageType.LabelImage:
                case ImageType.ProfileImage:
                    return $"{_baseUrl}{"Api/Expense"}";
                case ImageType.RealTimeReconciliationProfileImage:
                case ImageType.RealTimeReconciliationLabelImage:
                    return $"{_baseUrl}{"Api/Expense/RealTimeReconciliation"}";
                case ImageType.AttachedImage:
                    return $"{_baseUrl}{"Api/Expense/AttachImage"}";
                case ImageType.JustificantPaymentImage:
                    return $"{_baseUrl}{"Api/Payment/Conciliation"}";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Turns raw capture data into a stored Image row and, when its state is Queued, into a
        /// pending upload. Returns the new Image, or null after any failure. Every failure path
        /// ends in the catch, which logs the error to App Center and, for a LabelImage, sets the
        /// existing expense back to Saved and asks the saved-expenses list to refresh.
        /// </summary>
        public async Task<Image> QueueImage(UploadImageParams imageParams)
        {
            try
            {
                var activeProfile = _profileManager.GetActiveProfile();
                // The profile supplies ColorModeEnabled and IdProfile below; without it, the bare
                // exception sends control straight to the catch block.
                if (activeProfile == null)
                {
                    throw new Exception();
                }

                byte[] newImage = null;

                // A file path together with its stream is loaded, resized and rotated, and when
                // DeleteSource is set the source file is deleted afterwards.
                if (imageParams.FileResultPath != null && imageParams.FileResultStream != null)
                {
                    newImage = await _platformSpecificImageManager.LoadResizeAndRotate(imageParams.FileResultPath, imageParams.FileResultStream, activeProfile.ColorModeEnabled);

                    if (imageParams.DeleteSource)
                    {
                        _imageManager.DeleteImageFromPath(imageParams.FileResultPath);
                    }
                }
                else if (imageParams.Image != null)
                {
                    // Raw bytes are reprocessed only for LabelImage, through a MemoryStream;
                    // FileResultPath is passed as it stands and may be null here. All other types
                    // keep their bytes unchanged.
                    if (imageParams.ImageType == ImageType.LabelImage)
                    {
                        using (var stream = new MemoryStream(imageParams.Image))
                        {
                            newImage = await _platformSpecificImageManager.LoadResizeAndRotate(imageParams.FileResultPath, stream, activeProfile.ColorModeEnabled);
						}
                    }
                    else
                    {
                        newImage = imageParams.Image;
					}
				}
			

                if (newImage != null)
                {
                    // A caller-supplied State overrides the default Queued. Only Queued images are
                    // put on the upload queue; images in other states are just stored.
                    var state = imageParams.State ?? ImageState.Queued;
                    var imagePath = await _platformSpecificImageManager.SaveImage(imageParams.ImageType, imageParams.Seed, imageParams.SummarizedExpense, newImage);                    
                    // An empty path from SaveImage falls through to the throw below, the same as
                    // missing bytes.
                    if (!string.IsNullOrEmpty(imagePath))
                    {
                        var image = new Image
                        {
                            FileId = Guid.NewGuid(),
                            FileName = imagePath,
                            EntityId = imageParams.SummarizedExpense.Id,
                            EntityType = (int) DTO.Enum.EntityTypeEnum.Expense,
                            State = state,
                            ImageType = imageParams.ImageType,
                            InsertedAt = _timeHandler.GetUTCDate(),
                            IdProfile = activeProfile.IdProfile
                        };

                        _imageRepository.Add(image);
                        if (state == ImageState.Queued)
                        {
                            // Resolves to the private QueueImage(Image) overload, which appends to
                            // _pendingUploads; the Add handler may start the upload before this
                            // method returns.
                            QueueImage(image);
                        }
						
                        return image;
                    }
                }
				else if (_deviceInfo.IsLowMainMemory)
				{
					// Reached only when no bytes were produced. On a low-memory device the user is
					// shown a toast, and the throw below still routes to the catch.
					var mainMemory = ByteToMegaByte(_deviceInfo.AvailableMainMemory);
                    var externalMemory = ByteToMegaByte(_deviceInfo.AvailableRemovableExternalStorage);

					Device.BeginInvokeOnMainThread(() =>
					{
						_toast.Notify(ToastNotificationType.Info, "Low device memory", $"Low device memory.Device with {mainMemory} MB of memory", TimeSpan.FromSeconds(3.5));
					});
                }

                // Reached whenever no Image row was created: no bytes, an empty save path, or
                // after the low-memory notice.
                throw new Exception();
            }
            catch (Exception error)
            {
                Crashes.TrackError(error);

                // The rollback applies to LabelImage only, and only if the expense still exists in
                // the repository.
                if (imageParams != null && imageParams.ImageType == ImageType.LabelImage)
                {
                    var existingExpense = _expenseRepository.FirstOrDefault(x => x.Id == imageParams.SummarizedExpense.Id);
                    if (existingExpense != null)
                    {
                        existingExpense.State = ExpenseStateEnum.Saved;
                        using (_synchronizer.CreateNoSynchronizationContext())
                        {
                            _expenseRepository.Update(existingExpense);
                        }

                        MessagingCenter.Send(new object(), "RefreshSavedExpensesList");
                    }
                }
            }

            // Reached only from the catch block.
            return null;
        }

        /// <summary>
        /// Appending here is what triggers OnCollectionChanged; UploadImage is called from nowhere
        /// else.
        /// </summary>
        private void QueueImage(Image image)
        {
            _pendingUploads.Add(image);
        }
        
        /// <summary>
        /// Integer division truncates. For example, 3,221,225,472 bytes / 1024 / 1024 gives 3072
        /// MB, and 1,048,575 bytes gives 0.
        /// </summary>
        private long ByteToMegaByte(long number)
        {
            return number / 1024 / 1024;
        }
        
        /// <summary>
        /// Marks the image Uploading and persists it before handing the file to the uploader;
        /// UploadPendingImages(SummarizedExpense) later treats records still in Uploading as
        /// candidates for requeueing.
        /// </summary>
        private void UploadImage(Image image)
        {
            image.State = ImageState.Uploading;
            _imageRepository.Update(image);
            var apiUrl = GetApiUrl(image.ImageType);
            var token = _secureManager.GetCurrentToken();
            // GetExtraParameters deserializes the response's Parameters (or Response) into this
            // same type, which is how UploadFinished recovers FileId, EntityId and ImageType for
            // the image just sent.
            var parameters = JsonConvert.SerializeObject(new UploadImageExtraParameters
            {
                EntityId = image.EntityId,
                FileId = image.FileId,
                EntityType = image.EntityType,
                ImageType = (int)image.ImageType,
                RepositoryId = image.FileName
            });
            // The outcome is handled only through the UploadFinished event subscribed in the
            // constructor.
            _platformUploader.Upload(apiUrl, null, image.FileName, token, parameters);
        }

        /// <summary>
        /// Called from Startup, it requeues the active profile's images still in Queued. If there
        /// are none, that profile's expenses in CaptureFailed are reset to Saved instead; when
        /// queued images exist, those expenses are left as they are.
        /// </summary>
        private void UploadPendingImages()
        {
            var activeProfile = _profileManager.GetActiveProfile();

            if (activeProfile == null)
            {
                return;
            }

            var failedUploadExpenses = _imageRepository.Select(x => x.IdProfile == activeProfile.IdProfile && x.State == ImageState.Queued);
            if (!failedUploadExpenses.Any())
            {
                var failedExpenses = _expenseRepository.Select(x => x.IdProfile == activeProfile.IdProfile && x.State == (int)ExpenseStateEnum.CaptureFailed);
                
                if (failedExpenses.Any())
                {
                    foreach (var failedExpense in failedExpenses)
                    {
                        failedExpense.State = ExpenseStateEnum.Saved;
                        using (_synchronizer.CreateNoSynchronizationContext())
                        {
                            _expenseRepository.Update(failedExpense);    
                        }                        
                    }
                }
            }
            
            // Each requeued image bumps the capture counter, so ImageQueueEmpty is held back while
            // they are outstanding.
            foreach (var failed in failedUploadExpenses)
            {
                IncreasePendingCapturesCounter();
                QueueImage(failed);
            }
        }

        /// <summary>
        /// Retries uploads for one expense's images that are Uploading, Failed or Paused. Images
        /// that are Failed, or have more than two attempts, are reset to zero attempts, counted as
        /// pending captures and marked Uploading, and then their expense is updated according to
        /// image type. Each matching image that is not Paused after that handling is queued.
        /// </summary>
        public void UploadPendingImages(SummarizedExpense summarizedExpense)
        {
            var failedUploadExpenses = _imageRepository.Select(x => x.EntityId == summarizedExpense.Id && (x.State == ImageState.Uploading || x.State == ImageState.Failed || x.State == ImageState.Paused));
            foreach (var failedUploadExpense in failedUploadExpenses)
            {
                // Example: an image in Uploading with Attempts 1 skips this block and is requeued
                // directly, whereas one in Failed, or one with Attempts 3, is reset first.
                if (failedUploadExpense.State == ImageState.Failed || failedUploadExpense.Attempts > 2)
                {
                    IncreasePendingCapturesCounter();
                    failedUploadExpense.Attempts = 0;
                    failedUploadExpense.State = ImageState.Uploading;
                    _imageRepository.Update(failedUploadExpense);
                      
                    var originalState = failedUploadExpense.ImageType;
                    // A payment-proof image is paused and its expense flagged NeedReceipt, and the
                    // Paused check below then decides whether it goes out now. If the expense is
                    // not found, the image stays Uploading and is queued below.
                    if (originalState == ImageType.JustificantPaymentImage)
                    {
                        var expense = _expenseRepository.FirstOrDefault(x => x.Id == failedUploadExpense.EntityId);
                        if (expense != null)
                        {
                            expense.NeedReceipt = true;
                            using (_synchronizer.CreateNoSynchronizationContext())
                            {
                                _expenseRepository.Update(expense);
                            }
                            failedUploadExpense.State = ImageState.Paused;
                            using (_synchronizer.CreateNoSynchronizationContext())
                            {
                                _imageRepository.Update(failedUploadExpense);
                            }                         
                            
                            MessagingCenter.Send(new object(), "RefreshSavedExpensesList");
                        }

                    }
                    else if (originalState == ImageType.LabelImage || 
                             originalState == ImageType.ProfileImage)
                    {
                        var expense = _expenseRepository.FirstOrDefault(x => x.Id == failedUploadExpense.EntityId);
                        // The CaptureFailed guard avoids rewriting and re-broadcasting an expense
                        // that is already in that state.
                        if (expense != null && expense.State != ExpenseStateEnum.CaptureFailed)
                        {
                            expense.State = ExpenseStateEnum.CaptureFailed;
                            using (_synchronizer.CreateNoSynchronizationContext())
                            {
                                _expenseRepository.Update(expense);
                            }
                            
                            MessagingCenter.Send(new object(), "RefreshSavedExpensesList");
                        }
                    }
                }

                // Paused images wait for the expense's ExternalId: without one they are skipped
                // and stay Paused. With one, the state moves to Uploading both in the repository
                // and on the object, and UpdateImageBodyExternalId is called with the file name
                // and that ExternalId before queueing.
                if (failedUploadExpense.State == ImageState.Paused)
                {
                    if (string.IsNullOrEmpty(summarizedExpense.ExternalId))
                    {
                        continue;
                    }
                    else
                    {
                        _imageRepository.UpdateImageState(failedUploadExpense.FileId, ImageState.Uploading);
                        failedUploadExpense.State = ImageState.Uploading;
                        _imageManager.UpdateImageBodyExternalId(failedUploadExpense.FileName, summarizedExpense.ExternalId);
                    }
                }

                // These images join the queue behind any upload already in progress.
                QueueImage(failedUploadExpense);
            }
        }

        /// <summary>
        /// IStartable entry point; it resumes images persisted in the Queued state.
        /// </summary>
        public void Startup()
        {
            UploadPendingImages();
        }

        /// <summary>
        /// Handles one completed upload. The finished image is taken to be at index 0 because
        /// uploads run one at a time, and removing it starts the next upload immediately. The
        /// response is then applied according to image type on success, or HTTP status on failure.
        /// An ImageUploadFinished message is published except for retries and for final failures in
        /// the generic branch.
        /// </summary>
        private void UploadFinished(UploadResponse uploadResponse)
        {
            // The guard only avoids an exception on an empty queue; the item removed is always the
            // head and is not looked up by FileId.
            if (_pendingUploads.Any())
            {
                _pendingUploads.RemoveAt(0);
            }

            // parameters carries the values serialized in UploadImage, and every branch below
            // reads its ImageType, FileId or EntityId.
            var parameters = GetExtraParameters(uploadResponse);
            // Set by a success branch only when a matching local record exists, then passed to
            // DeleteImage after the switch; it stays empty when no match was found.
            var responseRepositoryId = string.Empty;
            ImageUploadFinished imageUploadFinished = null;
            
            if (uploadResponse.Succeeded)
            {
                // A success closes one pending capture, whatever the image type.
                DecreasePendingCapturesCounter();
                imageUploadFinished = new ImageUploadFinished(true, (ImageType)parameters.ImageType);
                // parameters.ImageType is an int, hence the cast on each case label.
                switch (parameters.ImageType)
                {
                    case (int)ImageType.LabelImage:
                    case (int)ImageType.ProfileImage:
                        var expenseResponse = JsonConvert.DeserializeObject<UploadExpenseImageResponse>(uploadResponse.Response);
                        _profileManager.UpdateUserCredits(expenseResponse.AvailableCredits, expenseResponse.Credits);
                        // The expense is matched by comparing its Seed with the RepositoryId
                        // returned by the server, then marked Synced with SyncState Pending and
                        // saved through UpdateExpenseNoSync.
                        var labelExpense = _expenseRepository.FirstOrDefault(x => x.Seed == expenseResponse.RepositoryId);
                        if (labelExpense != null)
                        {
                            responseRepositoryId = expenseResponse.RepositoryId;
                            labelExpense.ExternalId = expenseResponse.ExternalId;
                            labelExpense.ImagePath = expenseResponse.ImagePath;
                            labelExpense.State = ExpenseStateEnum.Synced;
                            labelExpense.SyncState = SynchronizationState.Pending;
                            labelExpense.ImageURLGeneration = _timeHandler.GetUTCDate();
                            labelExpense.CurrencyId = expenseResponse.CurrencyId;
                            _expenseManager.UpdateExpenseNoSync(labelExpense);
                        }
                        break;
                    case (int)ImageType.RealTimeReconciliationLabelImage:
                    case (int)ImageType.RealTimeReconciliationProfileImage:
                        var realTimeReconciliationExpenseResponse = JsonConvert.DeserializeObject<UploadExpenseRealTimeReconciliationImageResponse>(uploadResponse.Response);
                        var realTimeReconciliationExpense = _expenseRepository.FirstOrDefault(x => x.Seed == realTimeReconciliationExpenseResponse.RepositoryId);
                        if (realTimeReconciliationExpense != null)
                        {
                            responseRepositoryId = realTimeReconciliationExpenseResponse.RepositoryId;
                            realTimeReconciliationExpense.ExternalId = realTimeReconciliationExpenseResponse.ExternalId;
                            realTimeReconciliationExpense.ImagePath = realTimeReconciliationExpenseResponse.ImagePath;
                            realTimeReconciliationExpense.State = ExpenseStateEnum.RealTimeReconciliationSuccess;
                            realTimeReconciliationExpense.SyncState = SynchronizationState.Pending;
                            realTimeReconciliationExpense.ImageURLGeneration = _timeHandler.GetUTCDate();
                            realTimeReconciliationExpense.CurrencyId = realTimeReconciliationExpenseResponse.CurrencyId;
                            // A ReportId of 0 in the response is stored as null.
                            realTimeReconciliationExpense.ReportId = realTimeReconciliationExpenseResponse.ReportId != 0 ? realTimeReconciliationExpenseResponse.ReportId : (int?)null;
                            _expenseManager.UpdateExpenseNoSync(realTimeReconciliationExpense);
                        }
                        break;
                    case (int)ImageType.AttachedImage:
                        var attachedImageResponse = JsonConvert.DeserializeObject<UploadAttachedImageReponse>(uploadResponse.Response);
                        // Attached images are matched by the local image FileName rather than by
                        // expense Seed, and the owning expense id and entity type come from that
                        // image row.
                        var attachedImage = _imageRepository.FirstOrDefault(x => x.FileName == attachedImageResponse.RepositoryId);
                        if (attachedImage != null)
                        {
                            responseRepositoryId = attachedImageResponse.RepositoryId;
                            var attachedImageNavigationParameters = (UploadAttachedImageReponse) attachedImageResponse;
                            attachedImageNavigationParameters.ExpenseId = attachedImage.EntityId;
                            attachedImageNavigationParameters.EntityType = (EntityTypeEnum) attachedImage.EntityType;
                            _attachmentManager.SaveAttachedImage(attachedImageNavigationParameters);
                        }
                        break;
                    case (int)ImageType.JustificantPaymentImage:
                        var attachedPaymentImageResponse = JsonConvert.DeserializeObject<UploadJustificantImageReponse>(uploadResponse.Response);
                        var paymentImage = _imageRepository.FirstOrDefault(x => x.FileName == attachedPaymentImageResponse.RepositoryId);

                        if (paymentImage != null)
                        {
                            responseRepositoryId = attachedPaymentImageResponse.RepositoryId;
                        }

                        // The predicate checks paymentImage itself, so when no image matched, no
                        // expense is found and only the final DeleteImage runs.
                        var paymentExpense = _expenseRepository.FirstOrDefault(i => paymentImage != null && i.Id == paymentImage.EntityId);

                        if (paymentExpense != null)
                        {
                            // The same response is read a second time with the expense-image shape
                            // to obtain ExternalId and ImagePath.
                            var uploadExpenseImageResponse = JsonConvert.DeserializeObject<UploadExpenseImageResponse>(uploadResponse.Response);
                            paymentExpense.NeedReceipt = false;
                            using (_synchronizer.CreateNoSynchronizationContext())
                            {
                                _expenseRepository.Update(paymentExpense);
                            }

                            // A non-numeric or missing ExternalId leaves externalId at 0, since
                            // the TryParse result is not checked.
                            int.TryParse(uploadExpenseImageResponse.ExternalId, out var externalId);

                            var attachedImg = new AttachedImage
                            {
                                EntityId = paymentExpense.Id,
                                EntityType = (int)EntityTypeEnum.Expense,
                                ExternalId = externalId,
                                ImagePath = uploadExpenseImageResponse.ImagePath
                            };

                            using (_synchronizer.CreateNoSynchronizationContext())
                            {
                                _attachmentManager.SaveAttachedImage(attachedImg);
                            }
                        }
                        break;
                }
                // Runs for every success, including types that found no record; in that case
                // responseRepositoryId is still empty.
                _imageManager.DeleteImage(responseRepositoryId);
            }
            else
            {
                // A 417 for a LabelImage goes to ImageHashFailed, which deletes the capture and
                // shows the hash-error toast.
                if (uploadResponse.StatusCode == HttpStatusCode.ExpectationFailed &&
                    parameters.ImageType == (int) ImageType.LabelImage)
                {
                    imageUploadFinished = ImageHashFailed(parameters);
                }
                else if (uploadResponse.StatusCode == HttpStatusCode.PreconditionFailed &&
                         (parameters.ImageType == (int)ImageType.LabelImage || 
                          parameters.ImageType == (int)ImageType.RealTimeReconciliationLabelImage || 
                          parameters.ImageType == (int)ImageType.RealTimeReconciliationProfileImage))
                {
                    // A 412 for label or real-time reconciliation images means no credits. The
                    // capture is closed, and a reconciled expense first has its bank movements set
                    // back to unreconciled. Then the image and expense are deleted and the UI is
                    // told, with the expense object still sent in NoCreditsAvailableEvent after
                    // its record is deleted.
                    DecreasePendingCapturesCounter();
                    var image = _imageRepository.FirstOrDefault(x => x.FileId == parameters.FileId);
                    var expense = _expenseRepository.FirstOrDefault(x => x.Id == parameters.EntityId);

                    if (parameters.ImageType == (int)ImageType.RealTimeReconciliationLabelImage ||
                        parameters.ImageType == (int)ImageType.RealTimeReconciliationProfileImage)
                    {
                        if (expense != null && expense.IsReconciled)
                        {
                            // UpdateBankMovementsReconciliationState is called with false for the
                            // conciliated movements, and the movement it returns is used for the
                            // ReconciliationWentWrong notice.
                            var bankMovement = _expenseManager.UpdateBankMovementsReconciliationState(expense.ConciliatedWithBankMovementsExternalIds, false);
                            ShowNotificationReconciliationProcessWentWrong(bankMovement);
                        }
                    }
                    
                    RemoveImage(image);
                    RemoveExpense(expense);
                    MessagingCenter.Send<object, SummarizedExpense>(this, "NoCreditsAvailableEvent", (SummarizedExpense)expense);
                    MessagingCenter.Send<object, string>(this, "ShowToastMessage", LiteralsHelper.GetLiteral("SavedExpensesPage_NoCreditAvailable"));
                    imageUploadFinished = new ImageUploadFinished(false, (ImageType)parameters.ImageType);
                }
                else if (uploadResponse.StatusCode == HttpStatusCode.Conflict &&
                         (parameters.ImageType == (int)ImageType.LabelImage || 
                          parameters.ImageType == (int)ImageType.RealTimeReconciliationLabelImage || 
                          parameters.ImageType == (int)ImageType.RealTimeReconciliationProfileImage))
                {
                    // A 409 for the same types deletes the image and expense without a user
                    // message, though ImageUploadFinished is still published as a failure.
                    DecreasePendingCapturesCounter();
                    var image = _imageRepository.FirstOrDefault(x => x.FileId == parameters.FileId);
                    var expense = _expenseRepository.FirstOrDefault(x => x.Id == parameters.EntityId);
                    RemoveImage(image);
                    RemoveExpense(expense);
                    imageUploadFinished = new ImageUploadFinished(false, (ImageType)parameters.ImageType);
                }
                else
                {
                    // Any other failure is retried by appending the image again, with Attempts
                    // counting retries. Starting from 0, failures raise it to 1, 2 and 3 with a
                    // requeue each time, and the fourth failure, seen with Attempts 3, is final:
                    // four tries in all.
                    var image = _imageRepository.FirstOrDefault(x => x.FileId == parameters.FileId);

                    if (image != null)
                    {
                        if (image.Attempts > 2)
                        {
                            // On a final failure the capture is closed and the expense is flagged
                            // by type, then the image is marked Failed, which makes it eligible
                            // for UploadPendingImages(SummarizedExpense).
                            DecreasePendingCapturesCounter();
                            
                            switch (image.ImageType)
                            {
                                case ImageType.JustificantPaymentImage:
                                    var profileImageExpense = _expenseRepository.FirstOrDefault(i => i.Id == parameters.EntityId);
                                    if (profileImageExpense != null)
                                    {
                                        profileImageExpense.NeedReceipt = true;
                                        _expenseManager.UpdateExpenseNoSync(profileImageExpense);
                                        MessagingCenter.Send(new object(), "RefreshSavedExpensesList");
                                    }
                                    break;
                                case ImageType.LabelImage:
                                case ImageType.ProfileImage:
                                case ImageType.RealTimeReconciliationLabelImage:
                                case ImageType.RealTimeReconciliationProfileImage:
                                    var expense = _expenseRepository.FirstOrDefault(x => x.Id == parameters.EntityId);
                                    if (expense != null)
                                    {
                                        expense.State = ExpenseStateEnum.UploadFailed;
                                        _expenseManager.UpdateExpenseNoSync(expense);

                                        if (image.ImageType == ImageType.RealTimeReconciliationLabelImage ||
                                            image.ImageType == ImageType.RealTimeReconciliationProfileImage)
                                        {
                                            MessagingCenter.Send(new ReconciliationNavigationParameters
                                            {
                                                ReconciliationExpenseId = expense.Id,
                                                ReconciliationReportIdentifier = expense.ReportId,
                                                ReconciliationResults = ReconciliationResultsEnum.ReconciliationWentWrong
                                            }, "ReconciliationResult");
                                        }
                                        
                                        MessagingCenter.Send(new object(), "RefreshSavedExpensesList");
                                    }
                                    break;
                                // Attached images get no expense change; only the Failed state
                                // below is recorded.
                                case ImageType.AttachedImage:
                                    break;
                            }

                            _imageRepository.UpdateImageState(image.FileId, ImageState.Failed);
                        }
                        else
                        {
                            image.Attempts++;
                            _imageRepository.Update(image);
                            // The image goes to the back of the queue; if the queue emptied when
                            // the head was removed, this Add starts it again at once.
                            QueueImage(image);
                        }
                    }
                }
            }

            // Published on the main thread; a null value means nothing is published.
            if (imageUploadFinished != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    _tinyMessengerHub.Publish(imageUploadFinished);
                });
            }
        }

        /// <summary>
        /// Sends the ReconciliationWentWrong result for the bank movement returned by the expense
        /// manager, using its Id and ReportId.
        /// </summary>
        private void ShowNotificationReconciliationProcessWentWrong(Expense bankMovement)
        {
            MessagingCenter.Send(new ReconciliationNavigationParameters
            {
                ReconciliationExpenseId = bankMovement.Id,
                ReconciliationReportIdentifier = bankMovement.ReportId,
                ReconciliationResults = ReconciliationResultsEnum.ReconciliationWentWrong
            }, "ReconciliationResult");
        }

        /// <summary>
        /// Handles a 417 on a LabelImage: it closes the pending capture, deletes the image row and
        /// the expense, shows the hash-error toast and returns a failed ImageUploadFinished for
        /// UploadFinished to publish.
        /// </summary>
        private ImageUploadFinished ImageHashFailed(UploadImageExtraParameters parameters)
        {
            DecreasePendingCapturesCounter();
            var image = _imageRepository.FirstOrDefault(x => x.FileId == parameters.FileId);
            var expense = _expenseRepository.FirstOrDefault(x => x.Id == parameters.EntityId);
            RemoveImage(image);
            RemoveExpense(expense);
            MessagingCenter.Send<object, string>(this, "ShowToastMessage", LiteralsHelper.GetLiteral("ImageUpload_ImageHashError"));
            return new ImageUploadFinished(false, (ImageType)parameters.ImageType);
        }

        /// <summary>
        /// Accepts null, because the lookups in UploadFinished may find no image.
        /// </summary>
        private void RemoveImage(Image image)
        {
            if (image != null)
            {
                _imageRepository.Delete(image);
            }
        }

        /// <summary>
        /// Accepts null, because the lookups in UploadFinished may find no expense.
        /// </summary>
        private void RemoveExpense(Expense expense)
        {
            if (expense != null)
            {
                _expenseRepository.Delete(expense);
            }
        }

        /// <summary>
        /// Reads the upload context from Parameters when present, otherwise from Response; Response
        /// is not consulted when Parameters is non-empty but yields an EntityId of 0 or less.
        /// Returns null when neither source gives a positive EntityId.
        /// </summary>
        private UploadImageExtraParameters GetExtraParameters(UploadResponse result)
        {
            if (!string.IsNullOrEmpty(result.Parameters))
            {
                var response = JsonConvert.DeserializeObject<UploadImageExtraParameters>(result.Parameters);
                if (response.EntityId > 0)
                {
                    return response;
                }
            }
            else if (!string.IsNullOrEmpty(result.Response))
            {
                var response = JsonConvert.DeserializeObject<UploadImageExtraParameters>(result.Response);
                if (response.EntityId > 0)
                {
                    return response;
                }
            }

            return null;
        }
    }
}
