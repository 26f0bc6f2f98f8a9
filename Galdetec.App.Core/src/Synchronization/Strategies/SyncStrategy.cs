/*
 * Defines strategy name constants equal to the strategy class names, and a class attribute
 * carrying one strategy name plus an optional group that is neither inherited nor repeatable.
 */
using System;

namespace Galdetec.App.Core.Synchronization.Strategies
{
    public class SyncStrategy
    {
        public const string OneWayReadOnly = "OneWayReadOnlySyncStrategy";
        public const string TwoWay = "TwoWaySyncStrategy";
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class SynchronizatonStrategyAttribute : Attribute
    {
        public string StrategyName { get; private set; }
        public string Group { get; set; }

        public SynchronizatonStrategyAttribute(string strategyName)
        {
            StrategyName = strategyName;
        }
    }
}
