/*
 * Request body for a ticket image, carrying the repository and a base64 image under data contract,
 * with a default png format and a derived hash.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [DataContract]
    public class TicketBody
    {
        /// <summary>
        /// Format has no DataMember attribute, so data-contract serialization leaves it out, and it
        /// leaves out ImageHash too.
        /// </summary>
        public string Format { get; set; } = "png";

        [DataMember(Name = "repositoryId")]
        public string RepositoryId { get; set; }

        [DataMember(Name = "image")]
        public string Image { get; set; }

        public string ImageHash
        {
            get
            {
                // A null or empty image yields an empty hash, and the hash is recomputed on every
                // read.
                if (!string.IsNullOrEmpty(Image))
                {
                    // An Image that is not valid base64 throws FormatException here; SHA-1 yields
                    // 20 bytes, which encode to 28 base64 characters.
                    var data = Convert.FromBase64String(Image);
                    using (SHA1CryptoServiceProvider sha1CryptoServiceProvider = new SHA1CryptoServiceProvider())
                    {
                        return Convert.ToBase64String(sha1CryptoServiceProvider.ComputeHash(data));
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
        }
    }

}
