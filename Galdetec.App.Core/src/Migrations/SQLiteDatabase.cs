using Galdetec.App.Core.Infrastructure;
using SQLite;

namespace Galdetec.App.Core.Migrations
{
    /// <summary>
    /// Migrates through the connection the repositories use, so they see the migrated schema.
    /// </summary>
    public class SQLiteDatabase : ISQLiteDatabase
    {
        private readonly IDatabase _database;

        public SQLiteDatabase(IDatabase database)
        {
            _database = database;
        }

        public SQLiteConnection Connection => _database.Connection;
    }
}
