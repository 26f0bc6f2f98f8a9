using Galdetec.App.Core.Backgrounding;
using Galdetec.App.DTO;
using System.IO;

namespace Galdetec.App.Services
{
    /// <summary>
    /// Class to push UploadImage_task into backgrounder
    /// </summary>
    public class UploadImageParams
    {
        /// <summary>
        /// Full path to image
        /// </summary>
        public string FileResultPath { get; set; }

        /// <summary>
        /// File result stream for upload image
        /// </summary>
        public Stream FileResultStream { get; set; }

        /// <summary>
        /// To set if the file must be deleted
        /// </summary>
        public bool DeleteSource { get; set; }

        /// <summary>
        /// Image
        /// </summary>
        public byte[] Image { get; set; }

        


        /// <summary>
        /// Type of the image
        /// </summary>
        public ImageType ImageType { get; set; }

        /// <summary>
        /// Optional; null leaves the image state unset.
        /// </summary>
        public ImageState? State {get; set;}

        public SummarizedExpense SummarizedExpense { get; set; }

        public string Seed { get; set; }
    }

    /// <summary>
    /// Class to notify when image upload runner finished
    /// </summary>
    public class ImageUploadFinished : TinyMessenger.ITinyMessage
    {
        /// <summary>
        /// Operation succeeded?
        /// </summary>
        public bool Succeeded { get; private set; }

        /// <summary>
        /// Image type of the image
        /// </summary>
        public ImageType ImageType { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="succeeded"></param>
        /// <param name="imageType"></param>
        public ImageUploadFinished(bool succeeded, ImageType imageType)
        {
            Succeeded = succeeded;
            ImageType = imageType;
        }

        /// <summary>
        /// Sets the object in the message
        /// </summary>
        public object Sender
        {
	        // Returns the message itself, so every subscriber sees this instance as the sender.
	        get { return this; }
        }
    }

    /// <summary>
    /// Published per ticket with the external id and the state it reached, so listeners can update
    /// one ticket without reloading all.
    /// </summary>
    public class TicketProcessed : TinyMessenger.ITinyMessage
    {
        public string ExternalId { get; private set; }

        public Galdetec.App.DTO.Enum.ExpenseStateEnum State { get; private set; }

        /// <summary>
        /// Both values are set only here; the private setters keep the message unchanged after it
        /// is published.
        /// </summary>
        public TicketProcessed(string externalId, Galdetec.App.DTO.Enum.ExpenseStateEnum state) { ExternalId = externalId; State = state;  }

        /// <summary>
        /// Sets the object in the message
        /// </summary>
        public object Sender
        {
            get { return this; }
        }
    }
}
