namespace Galdetec.App.Core.Migrations
{
    /// <summary>
    /// One database migration. A class found by CodeMigrationsStore implements this or derives
    /// from Migration, and carries AppVersionAttribute.
    /// </summary>
    public interface IMigration
    {
    }
}
