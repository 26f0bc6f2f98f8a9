/*
 * Builds the shared database setup the data tests run against: a temporary SQLite file reached
 * through the app's connection interfaces and brought to the current schema by the app's migration
 * configurator. It also builds an Autofac container holding the AutoMapper profile. The container
 * is written by reflection into Bootstrapper's private static IContainer field, so code that
 * resolves the mapper from there gets this one. Dispose puts the earlier value back, closes the
 * single connection and deletes the file. The other classes are small test implementations: a
 * fixed version, a settable active user and clock, and a synchronizer that only records upload
 * requests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autofac;
using AutoMapper;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Infrastructure.Ioc;
using Galdetec.App.Core.Managers;
using Galdetec.App.Core.Migrations;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data;
using Galdetec.App.Data.Mapper;
using SQLite;

namespace Galdetec.Tests.Data
{
    /// <summary>
    /// A fresh SQLite file per test class, migrated by the app's own GaldetecDbMigrationsConfigurator,
    /// and a container holding the app's EntityMappers, handed to the repositories the way the
    /// Bootstrapper does.
    /// </summary>
    public class DataStore : IDisposable
    {
        /// <summary>
        /// The field is found by type, not by name. Single throws, failing the first use of
        /// DataStore, if Bootstrapper has no private static IContainer field or has several.
        /// </summary>
        private static readonly FieldInfo BootstrapperContainer = typeof(Bootstrapper)
            .GetFields(BindingFlags.NonPublic | BindingFlags.Static).Single(f => f.FieldType == typeof(IContainer));
        private readonly object _previousContainer;

        public DataStore()
        {
            // A new GUID in the file name gives each DataStore its own database file, so two
            // instances never share one.
            Sqlite = new TestSqlite(Path.Combine(Path.GetTempPath(), $"galdetec-data-{Guid.NewGuid():N}.db3"));
            Database = new TestDatabase(Sqlite);
            SQLiteDatabase = new SQLiteDatabase(Database);
            VersionManager = new TestVersionManager(SQLiteDatabase);
            // Runs the same migration entry point the app uses, against this file, so the schema
            // is the one the app creates; TestVersionManager makes the recorded version 1.0.0.
            new GaldetecDbMigrationsConfigurator(NewMigrator()).Init();

            var builder = new ContainerBuilder();
            builder.RegisterInstance(new MapperConfiguration(c => c.AddProfile<EntityMappers>()).CreateMapper()).As<IMapper>();
            Container = builder.Build();
            // The earlier value is kept for Dispose. The field is process-wide, so repositories
            // see whichever DataStore set it last.
            _previousContainer = BootstrapperContainer.GetValue(null);
            BootstrapperContainer.SetValue(null, Container);
        }

        public TestSqlite Sqlite { get; }
        public TestDatabase Database { get; }
        public SQLiteDatabase SQLiteDatabase { get; }
        public TestVersionManager VersionManager { get; }
        public IContainer Container { get; }
        /// <summary>
        /// Always the single lazily opened connection of Database, shared by every test using this
        /// instance.
        /// </summary>
        public SQLiteConnection Connection => Database.Connection;

        /// <summary>
        /// Wired as AppBootstrapper registers IDatabaseMigrator.
        /// </summary>
        public DatabaseMigrator NewMigrator(MigrationsProvider provider = null)
        {
            // A null provider means a default MigrationsProvider; tests pass their own to inject
            // specific migrations. Each call builds a new migrator over the same database and
            // version manager.
            return new DatabaseMigrator(Sqlite.DatabasePath, SQLiteDatabase, VersionManager, provider ?? new MigrationsProvider(), new MigrationsInvoker(SQLiteDatabase));
        }

        public void Dispose()
        {
            BootstrapperContainer.SetValue(null, _previousContainer);
            Container.Dispose();
            // The connection is closed before File.Delete so the file is no longer held open.
            Connection.Close();
            File.Delete(Sqlite.DatabasePath);
        }
    }

    public class TestSqlite : ISqlite
    {
        public TestSqlite(string path)
        {
            DatabasePath = path;
        }

        public string DatabasePath { get; }

        public SQLiteConnection GetConnection()
        {
            // FullMutex serialises use of the connection across threads. The final false is
            // sqlite-net's storeDateTimeAsTicks, so DateTime values are stored as text rather than
            // ticks.
            return new SQLiteConnection(DatabasePath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex, false);
        }
    }

    /// <summary>
    /// The app's Database keeps one connection for the process; this one keeps it per test class.
    /// </summary>
    public class TestDatabase : IDatabase
    {
        private readonly Lazy<SQLiteConnection> _connection;

        public TestDatabase(ISqlite sqlite)
        {
            // Opening waits until Connection is first read and happens once; Lazy's default mode
            // is thread-safe, so concurrent first reads still share one connection.
            _connection = new Lazy<SQLiteConnection>(sqlite.GetConnection);
        }

        public SQLiteConnection Connection => _connection.Value;
    }

    /// <summary>
    /// The app version of the Android stand-in's package.
    /// </summary>
    public class TestVersionManager : VersionManagerBase
    {
        public TestVersionManager(ISQLiteDatabase database) : base(database)
        {
        }

        /// <summary>
        /// Fixed, so migrations and version checks always compare against 1.0.0.
        /// </summary>
        public override Version GetCurrentVersion() => new Version(1, 0, 0);
    }

    /// <summary>
    /// Repositories here only need the active user id. Every other member throws
    /// NotSupportedException, so any test that reaches one fails at once.
    /// </summary>
    public class TestSecureManager : ISecureManager
    {
        /// <summary>
        /// Settable so a test can switch profile between writes; GetActiveUserId returns it
        /// unchanged.
        /// </summary>
        public int ActiveUserId { get; set; }

        public int GetActiveUserId() => ActiveUserId;
        public bool Contains(string key) => throw new NotSupportedException();
        public T Get<T>(string key) => throw new NotSupportedException();
        public void Save<T>(string key, T value) => throw new NotSupportedException();
        public void Delete(string key) => throw new NotSupportedException();
        public string GetCurrentToken() => throw new NotSupportedException();
        public string GetActiveUser() => throw new NotSupportedException();
        public DateTime GetLocalUtcReference() => throw new NotSupportedException();
        public DateTime GetRealUtcReference() => throw new NotSupportedException();
    }

    public class TestTimeHandler : ITimeHandler
    {
        /// <summary>
        /// A fixed, settable clock, so UpdatedAt stamps can be compared exactly against Now.
        /// </summary>
        public DateTime Now { get; set; } = new DateTime(2024, 3, 1, 10, 0, 0, DateTimeKind.Utc);

        public DateTime GetUTCDate() => Now;
    }

    /// <summary>
    /// Records the uploads the repositories ask for.
    /// </summary>
    public class TestSynchronizer : ISynchronizer
    {
        /// <summary>
        /// One entry per Synchronize call, in call order. The callback is ignored, so no request
        /// ever reports a result.
        /// </summary>
        public List<(Type Entity, SynchronizationDirection Direction)> Requests { get; } = new List<(Type, SynchronizationDirection)>();
        public bool IsTransaction { get; set; }
        public bool IsSynchronizationDisabled { get; set; }

        /// <summary>
        /// The events start with empty handlers, so raising them never meets null; this class
        /// itself never raises them.
        /// </summary>
        public event Action SynchronizationFinished = () => { };
        public event Action SynchronizationQueueEmpty = () => { };
        public event Action<ProgressState> SynchronizationProgress = _ => { };
        public event Action SynchronizationAllStarted = () => { };

        public void Synchronize<TEntity>(Action<SynchronizationResult> callback = null, SynchronizationDirection synchronizationDirection = SynchronizationDirection.Default)
            where TEntity : IDataEntity, new()
        {
            Requests.Add((typeof(TEntity), synchronizationDirection));
        }

        /// <summary>
        /// Every member except Synchronize throws NotSupportedException.
        /// </summary>
        public void SynchronizeAll(string @group = null, Action<SynchronizationResult> callback = null) => throw new NotSupportedException();
        public void ReSynchronizeAll() => throw new NotSupportedException();
        public void ReSynchronize<TEntity>(Action<SynchronizationResult> callback = null) where TEntity : IDataEntity, new() => throw new NotSupportedException();
        public SynchronizationModeContext CreateNoSynchronizationContext() => throw new NotSupportedException();
        public TransactionContext CreateTransactionContext() => throw new NotSupportedException();
        public void CleanSynchronizationQueue() => throw new NotSupportedException();
        public bool IsSynchronizationQueueEmpty() => throw new NotSupportedException();
    }
}
