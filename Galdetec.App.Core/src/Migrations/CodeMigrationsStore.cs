/*
 * Finds migrations in one assembly and creates them for a version window. Exported types that
 * implement IMigration or derive from Migration are kept when their AppVersionAttribute version
 * lies in the window. Each kept type is created through its public parameterless constructor. The
 * query is lazy, so types are scanned and new instances are created each time the result is
 * enumerated, and no sorting by version is applied here.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System;

namespace Galdetec.App.Core.Migrations
{
    public class CodeMigrationsStore : IMigrationsStore
    {
        public Assembly ScriptsAssembly { get; private set; }

        public CodeMigrationsStore(Assembly assembly)
        {
            if (assembly == null)
                throw new System.ArgumentNullException("The assembly cannot be null");

            ScriptsAssembly = assembly;
        }

        public IEnumerable<IMigration> GetMigrations(Version fromVersion, Version toVersion)
        {
            return ScriptsAssembly.ExportedTypes
                .Select(e => e.GetTypeInfo())
                .Where(t =>
                    (t.ImplementedInterfaces.Any(i => i == typeof(IMigration)) && !t.IsSubclassOf(typeof(Migration)))
                    || (t.IsSubclassOf(typeof(Migration))))
                .Where(t => IsVersionInRange(t, fromVersion, toVersion))
                .Select(t => (IMigration)Activator.CreateInstance(t.AsType()));
        }

        /// <summary>
        /// Types without the attribute are never selected. Example: from 1.0 to 2.0 keeps 1.5 and
        /// 2.0 but not 1.0. From 2.0 to 1.0 keeps the same set through the second clause. Equal
        /// bounds select nothing.
        /// </summary>
        private bool IsVersionInRange(TypeInfo migrationType, Version from, Version to)
        {
            var attr = migrationType.GetCustomAttribute<AppVersionAttribute>(true);

            if (attr == null)
                return false;

            // The Version constructor throws if the attribute string cannot be parsed as a
            // version.
            var appVersion = new Version(attr.Version);
            // Upgrade: migration version must be between from and to database versions
            return (appVersion > from && appVersion <= to)
                // Downgrade: migration version must be between to and from database versions
                || (appVersion > to && appVersion <= from);
        }
    }
}
