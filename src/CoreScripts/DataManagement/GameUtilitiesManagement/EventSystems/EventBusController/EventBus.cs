/*
 * Topic-keyed publish/subscribe hub reached through a lazily created static instance. A subscriber
 * is stored at most once per topic. Unsubscribing only nulls its slot. Null slots, and subscribers
 * whose Equals(null) returns true, are removed when that topic is next published or when
 * ClearEmptySubscribers sweeps every topic.
 */
using System.Collections.Generic;

// Mediator between Publishers and Subscribers

namespace CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController
{
    public class EventBus
    {
        private static EventBus _instance;

        private readonly Dictionary<Topic, List<ISubscriber>> _allSubscribers =
            new Dictionary<Topic, List<ISubscriber>>();

        public static EventBus Instance => _instance ?? (_instance = new EventBus());

        public void Subscribe(Topic topic, ISubscriber subscriber)
        {
            List<ISubscriber> subscribers;

            if (!_allSubscribers.TryGetValue(topic, out subscribers))
            {
                subscribers = new List<ISubscriber> {subscriber};
                _allSubscribers.Add(topic, subscribers);
            }
            else
            {
                if (!subscribers.Contains(subscriber)) subscribers.Add(subscriber);
            }
        }

        public void Unsubscribe(Topic topic, ISubscriber subscription)
        {
            List<ISubscriber> subscribers;

            // Matching entries are nulled rather than removed, so list indices stay fixed if this
            // runs while a Publish is walking the same list; the null is pruned later.
            if (_allSubscribers.TryGetValue(topic, out subscribers))
                for (var i = 0; i < subscribers.Count; i++)
                    if (subscription.Equals(subscribers[i]))
                        subscribers[i] = null;
        }


        public void Publish(Topic topic, BaseEventBusMessage message = null)
        {
            // Walking from the end lets RemoveAt drop an entry without skipping the next
            // subscriber; subscribers added during delivery land past the current index and are
            // not reached in this pass.
            if (_allSubscribers.ContainsKey(topic))
                for (var i = _allSubscribers[topic].Count - 1; i >= 0; i--)
                {
                    var subscriber = _allSubscribers[topic][i];

                    // The Equals(null) check also prunes subscribers that report equality with
                    // null while the reference itself is non-null, as destroyed Unity objects do.
                    if (subscriber == null || subscriber.Equals(null))
                        _allSubscribers[topic].RemoveAt(i);
                    else
                        subscriber.ReceiveMessage(message);
                }
        }

        public void ClearEmptySubscribers()
        {
            foreach (var subscribersPair in _allSubscribers)
                for (var i = subscribersPair.Value.Count - 1; i >= 0; i--)
                {
                    var subscriber = subscribersPair.Value[i];
                    if (subscriber == null || subscriber.Equals(null))
                        subscribersPair.Value.RemoveAt(i);
                }
        }
    }
}
