/*
 * Turns camera captures, picked files and reconciliation documents into locally stored expenses
 * with queued image uploads. Each save path builds an UploadImageParams, ties it to an expense and
 * that expense's seed, and hands it to the image upload manager, which also holds the
 * pending-captures counter. New expenses are written through the expense repository inside a scope
 * from the synchronizer, while reconciliation expenses come from the expense manager. File picking
 * uses the active profile's HasCert flag to limit file types, then loads the chosen file fully
 * into memory so SavePickedFile can check and queue it.
 */
using System;
using System.Threading.Tasks;
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Helpers;
using Galdetec.App.DTO;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Core.Connectivity;
using Xamarin.Essentials;
using Microsoft.AppCenter.Analytics;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Interfaces;
using Galdetec.App.Data.Repositories;
using Galdetec.App.Services;
using Galdetec.App.DTO.Enum;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Galdetec.App.Managers
{
    public class CapturesManager : ICapturesManager
    {
        private readonly IExpenseRepository _expenseRepository;
        private readonly IExpenseManager _expenseManager;
        private readonly ISynchronizer _synchronizer;
        private readonly IProfileManager _profileManager;
        private readonly IImageUploadManager _imageUploadManager;
        private readonly ITimeHandler _timeHandler;
        private readonly INavigationBarManager _navigationBarManager;

        public CapturesManager(
            IExpenseRepository expenseRepository,
            ISynchronizer synchronizer,
            IConnectivityManager connectivityManager,
            IProfileManager profileManager,
            IImageUploadManager imageUploadManager,
            ITimeHandler timeHandler,
            INavigationBarManager navigationBarManager,
            IExpenseManager expenseManager)
        {
            _expenseRepository = expenseRepository;
            _expenseManager = expenseManager;
            _synchronizer = synchronizer;
            _profileManager = profileManager;
            _imageUploadManager = imageUploadManager;
            _navigationBarManager = navigationBarManager;
            _timeHandler = timeHandler;
        }

        /// <summary>
        /// Both counter methods only forward to the upload manager, so the count is held there and
        /// not in this class.
        /// </summary>
        public void DecreasePendingCapturesCounter()
        {
            _imageUploadManager.DecreasePendingCapturesCounter();
        }

        public void IncreasePendingCapturesCounter()
        {
            _imageUploadManager.IncreasePendingCapturesCounter();
        }

        /// <summary>
        /// Returns without creating anything when there is no picked media result or no active
        /// profile.
        /// </summary>
        public async Task SaveCapture(MediaPickerArgs mediaPickerArgs)
        {
            var profile = _profileManager.GetActiveProfile();
            if (mediaPickerArgs == null || profile == null)
            {
                return;
            }

            // VATExempt is true unless the profile has custom VATs both active and enabled; for
            // example, CustomVATsActive true with CustomVATsEnabled false gives an exempt expense.
            var expense = new Expense
            {
                State = ExpenseStateEnum.Local,
                Date = DateTime.MinValue,
                VATExempt = !profile.CustomVATsActive || !profile.CustomVATsEnabled
            };
            // The seed is computed from the new expense and the current UTC date and is copied
            // onto the queued image below, so the expense and its image carry the same value.
            expense.Seed = expense.GetDTOUniqueHash(true, _timeHandler.GetUTCDate());

            // The insert runs inside a scope created by the synchronizer and disposed right after
            // Add; the expense returned by Add replaces the local object before it is attached to
            // the image.
            using (_synchronizer.CreateNoSynchronizationContext())
            {
                expense = _expenseRepository.Add(expense);
            }

            // Tells subscribers of "RefreshSavedExpensesList" that a new expense exists; it is
            // sent before the upload is queued, so the list can refresh while the image is still
            // in the Processing state.
            MessagingCenter.Send<object>(new object(), "RefreshSavedExpensesList");

            var imageParams = new UploadImageParams
            {
                FileResultPath = mediaPickerArgs.FileResultPath,
                FileResultStream = mediaPickerArgs.FileResultStream,
                DeleteSource = mediaPickerArgs.DeleteSource,
                ImageType = ImageType.CaptureImage,
                State = ImageState.Processing,
                SummarizedExpense = expense,
                Seed = expense.Seed
            };
            await _imageUploadManager.QueueImage(imageParams);
        }

        /// <summary>
        /// Returns null when there is no active profile, false when a PDF with loaded data is
        /// 4,000,000 bytes or more, and true once the image is queued.
        /// </summary>
        public async Task<bool?> SavePickedFile(PickedFileInfo pickedFileInfo)
        {
            var profile = _profileManager.GetActiveProfile();
            if (profile == null)
            {
                return null;
            }

            // The size limit applies only to PDFs whose data was loaded; a 5,000,000-byte PDF
            // returns false and adds no expense, while an image of any size goes on.
            if(pickedFileInfo.FileData != null && pickedFileInfo.FileExtension == "PDF" && pickedFileInfo.FileData.Length >= 4000000)
            {
                return false;
            }

            var expense = new Expense
            {
                State = ExpenseStateEnum.Local,
                Date = DateTime.MinValue,
                VATExempt = !profile.CustomVATsActive || !profile.CustomVATsEnabled
            };
            expense.Seed = expense.GetDTOUniqueHash(true, _timeHandler.GetUTCDate());

            using (_synchronizer.CreateNoSynchronizationContext())
            {
                expense = _expenseRepository.Add(expense);
            }

            // Unlike camera captures, picked files pass their bytes directly in Image and never
            // delete the source; any extension other than "PDF" is queued as a capture image.
            var imageParams = new UploadImageParams
            {
                FileResultPath = pickedFileInfo.FilePath,
                ImageType = pickedFileInfo.FileExtension == "PDF" ? ImageType.PdfFile : ImageType.CaptureImage,
                DeleteSource = false,
                State = ImageState.Processing,
                SummarizedExpense = expense,
                Seed = expense.Seed,
                Image = pickedFileInfo.FileData
            };

            await _imageUploadManager.QueueImage(imageParams);
            return true;
        }

        /// <summary>
        /// Attaches an image to an existing expense without creating one: the state starts as Local
        /// rather than Processing, the seed is computed fresh from the given expense and current
        /// UTC date, and the queued image is returned to the caller.
        /// </summary>
        public async Task<Core.Backgrounding.Image> SaveCapture(MediaPickerArgs mediaPickerArgs, ImageType imageType, SummarizedExpense expense)
        {
            var imageParams = new UploadImageParams
            {
                FileResultPath = mediaPickerArgs.FileResultPath,
                FileResultStream = mediaPickerArgs.FileResultStream,
                DeleteSource = mediaPickerArgs.DeleteSource,
                ImageType = imageType,
                State = ImageState.Local,
                SummarizedExpense = expense,
                Seed = expense.GetDTOUniqueHash(true, _timeHandler.GetUTCDate())
            };
            return await _imageUploadManager.QueueImage(imageParams);
        }

        /// <summary>
        /// Returns null if there is no active profile or the picker throws, with the exception
        /// message sent to analytics; a cancelled pick, where the picker yields null, still reaches
        /// GetPickedFileInfo and comes back as an empty PickedFileInfo.
        /// </summary>
        public async Task<PickedFileInfo> PickFileAsync()
        {
            var profile = _profileManager.GetActiveProfile();
            if (profile == null)
            {
                return null;
            }

            _navigationBarManager.ChangeNavigationBarTextColor();

            FileResult fileData;
            try
            {
                fileData = await FilePicker.PickAsync(GetPickerOptions(profile.HasCert));                
            }
            catch (Exception ex)
            {
                Analytics.TrackEvent("PickPDFAsync FilePicker", new Dictionary<string, string> { { "Exception", ex.Message } });
                return null;
            }
            return await GetPickedFileInfo(fileData, profile.HasCert);            
        }

        /// <summary>
        /// Profiles with HasCert may pick only PDFs; other profiles may pick PDFs or any image,
        /// given as type identifiers on iOS and MIME types on Android.
        /// </summary>
        private PickOptions GetPickerOptions(bool hasCertification)
        {
            FilePickerFileType fileType;
            if (hasCertification)
            {
                fileType = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
                    {
                        { DevicePlatform.iOS, new[] {"com.adobe.pdf"} },
                        { DevicePlatform.Android, new[] { "application/pdf" } }
                    });
            }
            else
            {
                fileType = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
                    {
                        { DevicePlatform.iOS, new[] {"com.adobe.pdf", "public.image"} },
                        { DevicePlatform.Android, new[] { "application/pdf", "image/*" } }
                    });
            }

            return new PickOptions
            {
                FileTypes = fileType
            };
        }

        /// <summary>
        /// Never returns null: the empty PickedFileInfo is kept when nothing was picked or when a
        /// profile with a certificate picked a file whose extension is not PDF.
        /// </summary>
        private async Task<PickedFileInfo> GetPickedFileInfo(FileResult fileData, bool hasCertification)
        {
            var pickedFileInfo = new PickedFileInfo();

            if(fileData != null)
            {
                // The extension is the text after the last dot, upper-cased: "Receipt.Scan.pdf"
                // gives "PDF", and a name with no dot yields the whole name, so "scan" gives
                // "SCAN".
                var fileName = fileData.FileName.ToLower().Split('.');
                var fileExtension = fileName[fileName.Length - 1].ToUpper();
                if (!hasCertification || fileExtension == "PDF")
                {
                    pickedFileInfo = new PickedFileInfo
                    {
                        FileExtension = fileExtension,
                        FilePath = fileData.FullPath,
                        FileData = ReadFully(await fileData.OpenReadAsync())
                    };
                }
                               
            }            

            return pickedFileInfo;
        }

        /// <summary>
        /// Copies the stream into a byte array in 16 KB chunks until Read returns 0, since one Read
        /// may return fewer bytes than asked; a 40,000-byte stream takes reads of 16,384, 16,384
        /// and 7,232 bytes.
        /// </summary>
        public static byte[] ReadFully(System.IO.Stream input)
        {
            byte[] buffer = new byte[16 * 1024];
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Both reconcile entry points return early on null input and set only the source and image
        /// type; SaveExpenseToReconcile fills in state, expense and seed.
        /// </summary>
        public async Task SaveCaptureToReconcile(MediaPickerArgs mediaPickerArgs, Expense bankMovement)
        {
            if (mediaPickerArgs == null)
            {
                return;
            }

            var imageParams = new UploadImageParams
            {
                FileResultPath = mediaPickerArgs.FileResultPath,
                FileResultStream = mediaPickerArgs.FileResultStream,
                DeleteSource = mediaPickerArgs.DeleteSource,
                ImageType = ImageType.BankMovementImage,                
            };

            await SaveExpenseToReconcile(imageParams, bankMovement);
        }

        public async Task SavePdfToReconcile(byte[] dataBytesArray, Expense bankMovement)
        {
            if (dataBytesArray == null)
            {
                return;
            }

            var imageParams = new UploadImageParams
            {
                Image = dataBytesArray,
                ImageType = ImageType.BankMovementPdfFile 
            };

            await SaveExpenseToReconcile(imageParams, bankMovement);
        }

        /// <summary>
        /// The expense must be created first because the image's seed comes from it; the bank
        /// movement goes to the expense manager, which returns the new expense to attach.
        /// </summary>
        private async Task SaveExpenseToReconcile(UploadImageParams imageParams, Expense bankMovement)
        {
            var expense = _expenseManager.AddExpenseToReconcile(bankMovement);            

            imageParams.State = ImageState.Processing;
            imageParams.SummarizedExpense = expense;
            imageParams.Seed = expense.Seed;

            await _imageUploadManager.QueueImage(imageParams);
        }
    }
}
