/*
 * Moves the database from its recorded version to the app version: it asks the provider for the
 * migrations in between and hands each one to the invoker inside one SQLite transaction on the
 * shared connection. Stores added through UseMigrationsFromEmbeddedResources must be in place
 * before MigrateDatabase is called, because the provider only reads the stores it already holds.
 */
using System;
using System.Reflection;

namespace Galdetec.App.Core.Migrations
{
    /// <summary>
    /// Runs, in one transaction, every migration between the database version and the app version,
    /// then records the app version; on failure nothing is kept and DatabaseMigrationException is
    /// thrown.
    /// </summary>
    public class DatabaseMigrator : IDatabaseMigrator
    {
        private readonly ISQLiteDatabase _database;
        private readonly IVersionManager _versionManager;
        private readonly IMigrationsProvider _migrationsProvider;
        private readonly IMigrationsInvoker _migrationsInvoker;

        /// <summary>
        /// databasePath names the file behind database; the migrator only works through database.
        /// </summary>
        public DatabaseMigrator(string databasePath, ISQLiteDatabase database, IVersionManager versionManager,
                                IMigrationsProvider migrationsProvider, IMigrationsInvoker migrationsInvoker)
        {
            _database = database;
            _versionManager = versionManager;
            _migrationsProvider = migrationsProvider;
            _migrationsInvoker = migrationsInvoker;
        }

        public void UseMigrationsFromEmbeddedResources(Assembly assembly, string upgradesFolder, string downgradesFolder)
        {
            _migrationsProvider.AddStore(new EmbeddedResourcesMigrationsStore(assembly, upgradesFolder, downgradesFolder));
        }

        public void MigrateDatabase()
        {
            var fromVersion = _versionManager.GetDatabaseVersion();
            var toVersion = _versionManager.GetCurrentVersion();

            // When the versions are equal there is nothing to run, so no transaction is opened and
            // the version row is left as it is.
            if (fromVersion == toVersion)
                return;

            try
            {
                _database.Connection.RunInTransaction(() =>
                {
                    foreach (var migration in _migrationsProvider.GetMigrations(fromVersion, toVersion))
                    {
                        // The direction comes from comparing the versions. From 1.2 to 1.4 every
                        // migration is upgraded; from 1.4 to 1.2 every migration is downgraded, in
                        // the provider's descending order.
                        if (toVersion > fromVersion)
                            _migrationsInvoker.Upgrade(migration);
                        else
                            _migrationsInvoker.Downgrade(migration);
                    }

                    // The version is written inside the same transaction, so a failed migration
                    // also leaves the old version recorded.
                    _versionManager.SetDatabaseVersion(toVersion);
                });
            }
            catch (Exception e)
            {
                throw new DatabaseMigrationException(fromVersion, toVersion, e);
            }
        }
    }
}
