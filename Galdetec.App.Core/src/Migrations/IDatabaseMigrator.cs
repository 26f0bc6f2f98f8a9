using System.Reflection;

namespace Galdetec.App.Core.Migrations
{
    /// <summary>
    /// Brings the database from its stored version to the app version.
    /// </summary>
    public interface IDatabaseMigrator
    {
        void UseMigrationsFromEmbeddedResources(Assembly assembly, string upgradesFolder, string downgradesFolder);

        void MigrateDatabase();
    }
}
