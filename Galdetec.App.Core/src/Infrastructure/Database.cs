/*
 * Supplies one lazily created SQLite connection.
 */
using SQLite;

namespace Galdetec.App.Core.Infrastructure
{
    public class Database : IDatabase
    {
        private readonly ISqlite _sqlite;
        /// <summary>
        /// Static: all Database instances share the first connection made, and later instances
        /// never call their own ISqlite.
        /// </summary>
        private static SQLiteConnection _connection;

        public Database(ISqlite sqlite)
        {
            _sqlite = sqlite;
        }

        public SQLiteConnection Connection
        {
            get
            {
                if (_connection == null)
                {
                    _connection = _sqlite.GetConnection();
                }

                return _connection;
            }
        }
    }
}
