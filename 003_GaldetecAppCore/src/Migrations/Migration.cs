namespace Galdetec.App.Core.Migrations
{
    /// <summary>
    /// Base class for migrations written in code.
    /// </summary>
    public abstract class Migration : IMigration
    {
    }
}
