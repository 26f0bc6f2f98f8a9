using System;

namespace Galdetec.App.Core.Migrations
{
    /// <summary>
    /// Keeps the database version in a one-row table; the platform supplies the app version.
    /// A database without the row is at version 0.0.
    /// </summary>
    public abstract class VersionManagerBase : IVersionManager
    {
        private readonly ISQLiteDatabase _database;

        protected VersionManagerBase(ISQLiteDatabase database)
        {
            _database = database;
        }

        public abstract Version GetCurrentVersion();

        public Version GetDatabaseVersion()
        {
            _database.Connection.Execute("create table if not exists DatabaseVersion (Version varchar)");
            var version = _database.Connection.ExecuteScalar<string>("select Version from DatabaseVersion");
            return version == null ? new Version(0, 0) : new Version(version);
        }

        public void SetDatabaseVersion(Version version)
        {
            _database.Connection.Execute("delete from DatabaseVersion");
            _database.Connection.Execute("insert into DatabaseVersion (Version) values (?)", version.ToString());
        }
    }
}
