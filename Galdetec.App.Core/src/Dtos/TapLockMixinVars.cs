namespace Galdetec.App.Core.Dtos
{
    /// <summary>
    /// A value type, so a changed copy counts only once it is stored back on its holder.
    /// </summary>
    public struct TapLockMixinVars
    {
        public bool Locked { get; set; }
    }
}
