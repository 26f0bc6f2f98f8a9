namespace Galdetec.App.Core.Infrastructure
{
    /// <summary>
    /// Marks a class stored as a table row; the synchronization types accept only these.
    /// </summary>
    public interface IDataEntity
    {
    }
}
