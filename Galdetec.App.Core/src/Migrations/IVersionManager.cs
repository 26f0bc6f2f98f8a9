using System;

namespace Galdetec.App.Core.Migrations
{
    /// <summary>
    /// The app version the database must reach, and the version it is at.
    /// </summary>
    public interface IVersionManager
    {
        Version GetCurrentVersion();

        Version GetDatabaseVersion();

        void SetDatabaseVersion(Version version);
    }
}
