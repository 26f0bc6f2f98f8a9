using System;
using Galdetec.App.Core.Infrastructure;
using SQLite;

namespace Galdetec.App.Core.Backgrounding
{
    /// <summary>
    /// A stored image file of an entity (EntityId and EntityType), with its upload state. FileId
    /// is the key; FileName names the body file on disk, and Data holds the bytes of an image kept
    /// in the row instead.
    /// </summary>
    public class Image : IDataEntity
    {
        [PrimaryKey]
        public Guid FileId { get; set; }
        public string FileName { get; set; }
        public int EntityId { get; set; }
        public int EntityType { get; set; }
        public int IdProfile { get; set; }
        public ImageType ImageType { get; set; }
        public ImageState State { get; set; }
        /// <summary>
        /// Failed uploads retried so far.
        /// </summary>
        public int Attempts { get; set; }
        public DateTime InsertedAt { get; set; }
        public byte[] Data { get; set; }
    }
}
