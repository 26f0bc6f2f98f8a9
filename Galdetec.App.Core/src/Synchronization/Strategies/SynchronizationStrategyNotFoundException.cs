/*
 * Signals that no strategy could be found: the parameterless form covers a class without the
 * strategy attribute, the other an unknown strategy name.
 */
using System;

namespace Galdetec.App.Core.Synchronization.Strategies
{
    public class SynchronizationStrategyNotFoundException : Exception
    {
        public SynchronizationStrategyNotFoundException() : base("Sync strategy attribute not found")
        {
        }

        public SynchronizationStrategyNotFoundException(string strategyName) : base($"Sync strategy name is not defined. Searched name is '{strategyName}'")
        {
        }
    }
}
