using System;
using System.Collections.Generic;

namespace Galdetec.App.Core.Migrations
{
    /// <summary>
    /// A source of migrations, e.g. classes in an assembly or SQL files.
    /// </summary>
    public interface IMigrationsStore
    {
        IEnumerable<IMigration> GetMigrations(Version fromVersion, Version toVersion);
    }
}
