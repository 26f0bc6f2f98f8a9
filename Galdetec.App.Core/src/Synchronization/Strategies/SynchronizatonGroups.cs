namespace Galdetec.App.Core.Synchronization.Strategies
{
    /// <summary>
    /// Group names for SynchronizatonStrategyAttribute.Group; SynchronizeAll(group) runs the
    /// synchronizers whose Group contains the name.
    /// </summary>
    public class SynchronizatonGroups
    {
        public const string Master = "master";
        public const string Advance = "advance";
        public const string Impersonation = "impersonation";
    }
}
