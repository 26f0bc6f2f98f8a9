namespace Galdetec.App.Core.Migrations
{
    /// <summary>
    /// What a migration may do to the database.
    /// </summary>
    public interface IDatabaseContext
    {
        void ExecuteSql(string sql);

        ILiquidTable Table();
    }
}
