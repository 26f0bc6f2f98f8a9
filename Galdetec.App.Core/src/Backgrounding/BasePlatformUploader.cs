using System;

namespace Galdetec.App.Core.Backgrounding
{
    /// <summary>
    /// What the platform uploaders share.
    /// </summary>
    public abstract class BasePlatformUploader
    {
        /// <summary>
        /// A new name for a stored upload body.
        /// </summary>
        protected string GetUniqueId()
        {
            return Guid.NewGuid().ToString();
        }
    }
}
