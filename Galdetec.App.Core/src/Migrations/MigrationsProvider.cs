using System;
using System.Collections.Generic;
using System.Linq;

namespace Galdetec.App.Core.Migrations
{
    /// <summary>
    /// Stores list their migrations unordered; they come back in the order they must run:
    /// ascending for an upgrade, descending for a downgrade.
    /// </summary>
    public class MigrationsProvider : IMigrationsProvider
    {
        private readonly List<IMigrationsStore> _stores = new List<IMigrationsStore>();

        public void AddStore(IMigrationsStore store)
        {
            _stores.Add(store);
        }

        public IEnumerable<IMigration> GetMigrations(Version fromVersion, Version toVersion)
        {
            var migrations = _stores.SelectMany(s => s.GetMigrations(fromVersion, toVersion));

            return toVersion >= fromVersion
                ? migrations.OrderBy(m => m.Version).ToList()
                : migrations.OrderByDescending(m => m.Version).ToList();
        }
    }
}
