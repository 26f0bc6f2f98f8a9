using System;
using System.Collections.Generic;

namespace Galdetec.App.Core.Migrations
{
    /// <summary>
    /// Gathers the migrations of every added store between two versions.
    /// </summary>
    public interface IMigrationsProvider
    {
        void AddStore(IMigrationsStore store);

        IEnumerable<IMigration> GetMigrations(Version fromVersion, Version toVersion);
    }
}
