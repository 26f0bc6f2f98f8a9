using SQLite;

namespace Galdetec.App.Core.Infrastructure
{
    /// <summary>
    /// Where the database file lives and how to open it; the platform supplies it.
    /// </summary>
    public interface ISqlite
    {
        string DatabasePath { get; }

        SQLiteConnection GetConnection();
    }
}
