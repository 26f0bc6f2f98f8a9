namespace Galdetec.App.Core.Migrations
{
    /// <summary>
    /// Runs one migration against the database.
    /// </summary>
    public interface IMigrationsInvoker
    {
        void Upgrade(IMigration migration);

        void Downgrade(IMigration migration);
    }
}
