using SQLite;

namespace Galdetec.App.Core.Migrations
{
    /// <summary>
    /// The database the migrations and the version record are applied to.
    /// </summary>
    public interface ISQLiteDatabase
    {
        SQLiteConnection Connection { get; }
    }
}
