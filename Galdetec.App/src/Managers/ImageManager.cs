/*
 * Keeps image attachments as JSON files in the device documents folder, each file holding base64
 * image data with repository and external ids, and builds JSON request bodies from image streams.
 * The body builders all follow the same path: they read the whole stream into a buffer sized by
 * its Length, base64-encode it, and serialize a request object. Deletion works through the image
 * repository, filtered by the active profile's id, and removes both the file on disk and the
 * repository record. GetImagePath and GetPlatformDirectory resolve every file name used here, so
 * all reads, writes and deletes share one folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.DTO;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels.NavigationParameters;
using Galdetec.Service.Http.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using Image = Galdetec.App.Core.Backgrounding.Image;
using ImageSource = Xamarin.Forms.ImageSource;

namespace Galdetec.App.Managers
{
    public class ImageManager : IImageManager
    {
        private readonly IImageRepository _imageRepository;
        private readonly IProfileManager _profileManager;
        private readonly IMapper _mapper;

        public ImageManager(IImageRepository imageRepository, IProfileManager profileManager, IMapper mapper)
        {
            _imageRepository = imageRepository;
            _profileManager = profileManager;
            _mapper = mapper;
        }

        /// <summary>
        /// Returns the file's text unchanged; GetImageSource and UpdateImageBodyExternalId parse
        /// this same file as an AttachmentImageBody JSON document.
        /// </summary>
        public string GetImage(string fileName)
        {
            return File.ReadAllText(GetImagePath(fileName));
        }

        public string GetImagePath(string fileName)
        {
            return Path.Combine(GetPlatformDirectory(), fileName);
        }

        /// <summary>
        /// Reads the stored JSON, takes its base64 Image field and decodes it. A missing file or an
        /// Image value that is not valid base64 makes this throw.
        /// </summary>
        public ImageSource GetImageSource(string fileName)
        {
            var json = File.ReadAllText(GetImagePath(fileName));
            var body = JsonConvert.DeserializeObject<AttachmentImageBody>(json);

            byte[] imageByteArray = Convert.FromBase64String(body.Image);

            // The lambda returns a fresh stream over the decoded bytes each time, so a second read
            // by the image source starts at the beginning.
            return ImageSource.FromStream(() => new MemoryStream(imageByteArray));
        }

        /// <summary>
        /// Creates the documents folder when it is missing, so paths built from it have a directory
        /// to write into.
        /// </summary>
        public string GetPlatformDirectory()
        {
            var myDocuments = System.Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

            if (!Directory.Exists(myDocuments))
            {
                Directory.CreateDirectory(myDocuments);
            }
            return myDocuments;
        }

        /// <summary>
        /// The buffer is sized from stream.Length, so the stream must report its length. Only
        /// ImageType.Pdf gives the format "pdf"; every other image type is sent as "png".
        /// </summary>
        public async Task<string> GetTicketBody(Stream stream, string seed, ImageType imageType)
        {
            byte[] data = new byte[stream.Length];
            await ReadFullyAsync(stream, data);
            string base64 = Convert.ToBase64String(data);

            string format = (imageType == ImageType.Pdf) ? "pdf" : "png";
            TicketBody bodyObject = new TicketBody()
            {
                Image = base64,
                RepositoryId = seed,
                Format = format
            };
            var body = JsonConvert.SerializeObject(bodyObject);

            return body;
        }

        /// <summary>
        /// Only ImageType.ReconciliationPdf gives "pdf"; other types give "png". The passed expense
        /// is changed: ImageToReconcile is set on it before mapping, so the mapped API model
        /// carries the image, and the caller's object still holds it afterwards.
        /// </summary>
        public async Task<string> GetExpenseToReconcileBody(Stream stream, Expense expense, ImageType imageType)
        {
            byte[] data = new byte[stream.Length];
            await ReadFullyAsync(stream, data);
            string base64 = Convert.ToBase64String(data);

            string format = (imageType == ImageType.ReconciliationPdf) ? "pdf" : "png";

            var expenseToReconcile = new ImageToReconcile()
            {
                Base64 = base64,
                Format = format,
                Seed = expense.Seed
            };

            expense.ImageToReconcile = expenseToReconcile;

            var body = JsonConvert.SerializeObject(_mapper.Map<Expense, PostManualReconciliationExpenseApiModel>(expense));

            return body;
        }

        /// <summary>
        /// Unlike the ticket body, this body has no format field. It carries the base64 data with
        /// the seed as RepositoryId and the given external id.
        /// </summary>
        public async Task<string> GetAttachImageBody(Stream stream, string seed, string externalId)
        {
            byte[] data = new byte[stream.Length];
            await ReadFullyAsync(stream, data);
            string base64 = Convert.ToBase64String(data);

            AttachmentImageBody bodyObject = new AttachmentImageBody()
            {
                Image = base64,
                RepositoryId = seed,
                ExternalId = externalId,
            };

            var body = JsonConvert.SerializeObject(bodyObject);

            return body;
        }

        /// <summary>
        /// Rewrites the file in place through a deserialize and serialize round trip. Only members
        /// of AttachmentImageBody survive, and the image data is written back unchanged.
        /// </summary>
        public void UpdateImageBodyExternalId(string fileName, string externalId)
        {
            var path = GetImagePath(fileName);
            var json = File.ReadAllText(path);
            var body = JsonConvert.DeserializeObject<AttachmentImageBody>(json);
            body.ExternalId = externalId;
            File.WriteAllText(path, JsonConvert.SerializeObject(body));
        }

        /// <summary>
        /// ToList gathers every matching record for the active profile first. Each one then goes
        /// through DeleteImage(Image), which removes both the file and the record.
        /// </summary>
        public void DeleteAllImagesAssociatedWithExpense(int expenseId)
        {
            int profileId = _profileManager.GetActiveUserId();

            _imageRepository.Select(x => x.IdProfile == profileId && x.EntityId == expenseId)
                            .ToList().ForEach(x => DeleteImage(x));
        }

        /// <summary>
        /// Looks the record up within the active profile only. If no record matches, nothing
        /// happens, and any file with that name stays on disk.
        /// </summary>
        public void DeleteImage(string fileName)
        {
            int profileId = _profileManager.GetActiveUserId();

            var image = _imageRepository.FirstOrDefault(
                x => x.IdProfile == profileId
                && x.FileName == fileName);

            if (image != null)
            {
                DeleteImage(image);
            }
        }
        /// <summary>
        /// Deletes the file first and then the record. If the file is already gone, the record is
        /// still deleted.
        /// </summary>
        public void DeleteImage(Image image)
        {
            string filePath = GetImagePath(image.FileName);

            DeleteImageFromPath(filePath);

            _imageRepository.Delete(image);
        }

        public void DeleteImageFromPath(string filePath)
        {
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        /// <summary>
        /// The stream is only wrapped in a factory lambda and is not read here, so the result comes
        /// from the created ImageSource's IsEmpty flag. Any exception gives false.
        /// </summary>
        public bool IsValidStreamImage(Stream image)
        {
            var isValid = false;

            try
            {
                var imageSource = Xamarin.Forms.ImageSource.FromStream(() => image);

                isValid = !imageSource.IsEmpty;
            }
            catch (Exception e)
            {
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// The pattern is anchored only at the end, so it checks that the string ends in base64
        /// characters; the decode attempt then decides. For example, "abc!QUJD" passes the regex
        /// through its tail but fails to decode, so it is invalid, while "QUJD" is valid. An empty
        /// string fails the regex.
        /// </summary>
        public bool IsValidBase64Image(string image)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"(?<data>[A-Z0-9\+\/\=]+)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.ExplicitCapture);

            var match = regex.Match(image);

            bool isValid = false;

            if (match.Success)
            {
                try
                {
                    var converted = Convert.FromBase64String(image);

                    isValid = true;
                }
                catch (Exception e)
                {
                    isValid = false;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Copies from the stream's current position to its end and leaves the source stream at its
        /// end.
        /// </summary>
        public string ConvertStreamToBase64(Stream image)
        {
            MemoryStream memoryStream = new MemoryStream();
            image.CopyTo(memoryStream);

            var imageBase64 = Convert.ToBase64String(memoryStream.ToArray());

            return imageBase64;
        }

        /// <summary>
        /// ReadAsync may return fewer bytes than asked for, so the loop keeps reading until the
        /// buffer is full or the stream returns 0. For example, with a length of 10, reads of 6 and
        /// then 4 bring offset to 10 and the loop stops. If the stream ends early, the rest of the
        /// buffer stays zero.
        /// </summary>
        private static async Task ReadFullyAsync(Stream stream, byte[] data)
        {
            int offset = 0;
            int read;
            while (offset < data.Length
                   && (read = await stream.ReadAsync(data, offset, data.Length - offset)) > 0)
            {
                offset += read;
            }
        }
    }
}
