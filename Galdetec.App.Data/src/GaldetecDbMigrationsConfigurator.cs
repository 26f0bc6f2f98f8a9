/*
 * Brings the database schema up to date: Init registers the upgrade and downgrade script folders
 * embedded in this assembly with the injected migrator, then runs the migration.
 */
using System.Reflection;
using Galdetec.App.Core.Migrations;
namespace Galdetec.App.Data
{
    public class GaldetecDbMigrationsConfigurator : IGaldetecDbConfigurator
    {
        private readonly IDatabaseMigrator _databaseMigrator;

        public GaldetecDbMigrationsConfigurator(IDatabaseMigrator databaseMigrator)
        {
            _databaseMigrator = databaseMigrator;
        }

        public void Init()
        {
            // The script folders are registered before MigrateDatabase is called.
            _databaseMigrator.UseMigrationsFromEmbeddedResources(GetExecutingAssembly(), "Scripts/Upgrades", "Scripts/Downgrades");
            _databaseMigrator.MigrateDatabase();
        }

        Assembly GetExecutingAssembly()
        {
            // GetType() returns the runtime type, so a subclass declared in another assembly would
            // read that assembly's embedded resources instead.
            return GetType().GetTypeInfo().Assembly;
        }
    }
}
