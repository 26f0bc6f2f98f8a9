/*
 * Exposes the sqlite-net SQLiteConnection behind a database context, such as the one given to
 * repositories.
 */
using SQLite;

namespace Galdetec.App.Core.Infrastructure
{
    public interface IDatabase
    {
        SQLiteConnection Connection { get; }
    }
}
