/*
 * Checks TinyMessengerHub delivery: a message reaches only the subscribers of its exact type.
 * Subscriptor keeps a single subscription even when Subscribe is called twice, and both
 * Unsubscribe and disposing the returned token stop any further delivery.
 */
using System.Collections.Generic;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.ViewModels;
using TinyMessenger;
using Xunit;

namespace Galdetec.Tests.Core
{
    public class TinyMessengerHubTests
    {
        [Fact]
        public void PublishReachesSubscribersOfThatTypeUntilTheyUnsubscribe()
        {
            var hub = new TinyMessengerHub();
            var finished = new List<string>();
            var entityFinished = 0;
            hub.Subscribe<EntitySynchronizationFinished>(m => entityFinished++);
            var subscriptor = new Subscriptor<SynchronizationFinished>(hub, m => finished.Add(m.Group));

            subscriptor.Subscribe();
            // A second Subscribe must not double delivery: finished ends up with one master entry,
            // not two.
            subscriptor.Subscribe();
            hub.Publish(new SynchronizationFinished("master"));
            subscriptor.Unsubscribe();
            hub.Publish(new SynchronizationFinished("expense"));

            Assert.Equal(new[] { "master" }, finished);
            // Publishing SynchronizationFinished never reaches the EntitySynchronizationFinished
            // subscriber.
            Assert.Equal(0, entityFinished);
        }

        [Fact]
        public void DisposingTheTokenUnsubscribes()
        {
            var hub = new TinyMessengerHub();
            var count = 0;
            var token = hub.Subscribe<SynchronizationFinished>(m => count++);

            token.Dispose();
            hub.Publish(new SynchronizationFinished("master"));

            Assert.Equal(0, count);
        }
    }
}
