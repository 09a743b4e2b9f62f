/*
 * Checks topic routing on a new event bus with a subscriber that records every message it
 * receives. A published message must reach each subscriber of its topic exactly once and no
 * subscriber of another topic.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using Xunit;

namespace Game.Tests
{
    public class EventBusTests
    {
        private class Subscriber : ISubscriber
        {
            public readonly List<BaseEventBusMessage> Received = new List<BaseEventBusMessage>();

            public void ReceiveMessage(BaseEventBusMessage message) => Received.Add(message);
        }

        [Fact]
        public void PublishReachesEachSubscriberOfTheTopicAndNoOther()
        {
            var bus = new EventBus();
            var first = new Subscriber();
            var second = new Subscriber();
            var other = new Subscriber();
            bus.Subscribe(Topic.MoneyEvents, first);
            bus.Subscribe(Topic.MoneyEvents, second);
            // Subscribing the same subscriber twice still gives one delivery, as the assertion on
            // second expects.
            bus.Subscribe(Topic.MoneyEvents, second);
            bus.Subscribe(Topic.HouseEvents, other);

            var message = new BaseEventBusMessage(Topic.MoneyEvents, "money_changed", 5);
            bus.Publish(Topic.MoneyEvents, message);

            Assert.Equal(new[] { message }, first.Received);
            Assert.Equal(new[] { message }, second.Received);
            // The HouseEvents subscriber sees nothing of a MoneyEvents publish.
            Assert.Empty(other.Received);
        }
    }
}
