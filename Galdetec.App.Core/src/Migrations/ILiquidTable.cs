namespace Galdetec.App.Core.Migrations
{
    /// <summary>
    /// A table builder; no context in the app supports one.
    /// </summary>
    public interface ILiquidTable
    {
    }
}
