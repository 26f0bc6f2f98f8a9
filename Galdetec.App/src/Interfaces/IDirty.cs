/*
 * Exposes a settable IsDirty flag for objects that track modification.
 */
namespace Galdetec.App.Interfaces
{
    public interface IDirty
    {
        bool IsDirty { get; set; }
    }
}
