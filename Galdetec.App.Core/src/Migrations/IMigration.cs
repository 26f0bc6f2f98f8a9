using System;

namespace Galdetec.App.Core.Migrations
{
    /// <summary>
    /// One database migration. A class found by CodeMigrationsStore implements this or derives
    /// from Migration, and carries AppVersionAttribute.
    /// </summary>
    public interface IMigration
    {
        /// <summary>
        /// The app version the migration belongs to; migrations run in its order.
        /// </summary>
        Version Version { get; }

        void Upgrade(IDatabaseContext context);

        void Downgrade(IDatabaseContext context);
    }
}
