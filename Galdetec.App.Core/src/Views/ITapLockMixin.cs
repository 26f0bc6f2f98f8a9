using Galdetec.App.Core.Dtos;

namespace Galdetec.App.Core.Views
{
    /// <summary>
    /// Holds the lock state that TapLockMixinExtensions reads and writes back.
    /// </summary>
    public interface ITapLockMixin
    {
        TapLockMixinVars TapLockMixinVars { get; set; }
    }
}
