/*
 * Checks the migration setup against the shared DataStore database. It verifies that every table
 * the repositories use has all of its mapped columns, that a second start changes nothing, and
 * that a migration failing midway is rolled back together with the version. Entities are found by
 * scanning the app assembly for classes derived from Repository<,>, taking their second type
 * argument, and adding SyncMetadata.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Migrations;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data;
using Galdetec.App.Data.Repositories;
using Xunit;

namespace Galdetec.Tests.Data
{
    public class MigrationsTests : IClassFixture<DataStore>
    {
        private readonly DataStore _store;

        public MigrationsTests(DataStore store)
        {
            _store = store;
        }

        [Fact]
        public void InitCreatesEveryColumnOfEveryEntityTheRepositoriesStore()
        {
            // Open generic repositories give a type parameter as the second argument, which
            // IsGenericParameter filters out; Distinct drops entities shared by several
            // repositories.
            var entities = typeof(GaldetecDbMigrationsConfigurator).Assembly.GetTypes()
                .Select(t => BaseRepositoryType(t)?.GetGenericArguments()[1])
                .Where(t => t != null && !t.IsGenericParameter)
                .Distinct()
                .Append(typeof(SyncMetadata))
                .ToList();

            // A fixed count, so adding or removing a repository entity fails here until the number
            // is changed.
            Assert.Equal(53, entities.Count);
            foreach (var entity in entities)
            {
                var mapping = _store.Connection.GetMapping(entity);
                var columns = _store.Connection.GetTableInfo(mapping.TableName).Select(c => c.Name);
                // Only missing columns fail; extra columns in the table are allowed.
                Assert.Empty(mapping.Columns.Select(c => c.Name).Except(columns));
            }
        }

        [Fact]
        public void InitRecordsTheAppVersionAndDoesNothingOnTheNextStart()
        {
            Assert.Equal(new Version(1, 0, 0), _store.VersionManager.GetDatabaseVersion());

            // A second Init on the same database must leave the recorded version at 1.0.0.
            new GaldetecDbMigrationsConfigurator(_store.NewMigrator()).Init();

            Assert.Equal(new Version(1, 0, 0), _store.VersionManager.GetDatabaseVersion());
        }

        [Fact]
        public void AFailingMigrationLeavesTheDatabaseAsItWas()
        {
            // With the recorded version lowered to 0.9, the 1.0.0 script is due to run.
            _store.VersionManager.SetDatabaseVersion(new Version(0, 9));
            var provider = new MigrationsProvider();
            // The first statement succeeds and the second is malformed SQL, so the migration fails
            // after a partial change.
            provider.AddStore(new FixedStore(new ScriptMigration(new Script
            {
                Version = new Version(1, 0, 0),
                Upgrades = new[] { "create table Partial (Id integer);", "create table Broken (" }
            })));

            var error = Assert.Throws<DatabaseMigrationException>(() => _store.NewMigrator(provider).MigrateDatabase());

            Assert.IsType<SqlMigrationException>(error.InnerException);
            // No Partial table means the first statement was undone along with the rest.
            Assert.Empty(_store.Connection.GetTableInfo("Partial"));
            Assert.Equal(new Version(0, 9), _store.VersionManager.GetDatabaseVersion());
            // Puts the version back to 1.0.0 because the database is shared by the other tests of
            // this class.
            _store.VersionManager.SetDatabaseVersion(new Version(1, 0, 0));
        }

        private static Type BaseRepositoryType(Type type)
        {
            // Walks the whole base-type chain, so indirect subclasses of Repository<,> are found
            // too; returns null when there are none.
            for (var t = type.BaseType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Repository<,>))
                    return t;
            }
            return null;
        }

        private class FixedStore : IMigrationsStore
        {
            private readonly IMigration[] _migrations;

            public FixedStore(params IMigration[] migrations)
            {
                _migrations = migrations;
            }

            /// <summary>
            /// Ignores the version range and always returns its migrations.
            /// </summary>
            public IEnumerable<IMigration> GetMigrations(Version fromVersion, Version toVersion) => _migrations;
        }
    }
}
