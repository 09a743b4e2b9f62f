/*
 * Singleton publish/subscribe hub for UI events keyed by UiEventType, shaped like EventBus. It
 * keeps one subscriber list per type, and unsubscribing nulls the slot. Publish prunes nulls while
 * delivering from the last subscriber to the first.
 */
using System.Collections.Generic;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents
{
    public class UiEventsBroadcaster
    {
        private static UiEventsBroadcaster _instance;

        private readonly Dictionary<UiEventType, List<IUiEventSubscriber>> _uiEventsSubscribers =
            new Dictionary<UiEventType, List<IUiEventSubscriber>>();

        public static UiEventsBroadcaster Instance => _instance ?? (_instance = new UiEventsBroadcaster());

        public void Subscribe(UiEventType messageType, IUiEventSubscriber subscriber)
        {
            List<IUiEventSubscriber> subscribers;

            if (!_uiEventsSubscribers.TryGetValue(messageType, out subscribers))
            {
                // The first subscriber for a type creates that type's list.
                subscribers = new List<IUiEventSubscriber> {subscriber};
                _uiEventsSubscribers.Add(messageType, subscribers);
            }
            else
            {
                if (!subscribers.Contains(subscriber)) subscribers.Add(subscriber);
            }
        }


        /// <summary>
        /// This leaves a null placeholder; the list only shrinks when this type is next published,
        /// since this class has no sweep method.
        /// </summary>
        public void Unsubscribe(UiEventType messageType, IUiEventSubscriber subscription)
        {
            List<IUiEventSubscriber> subscribers;

            if (_uiEventsSubscribers.TryGetValue(messageType, out subscribers))
                for (var i = 0; i < subscribers.Count; i++)
                    if (subscription.Equals(subscribers[i]))
                        subscribers[i] = null;
        }


        public void Publish(UiEventType messageType, UiEventBase message = null)
        {
            if (_uiEventsSubscribers.ContainsKey(messageType))
                for (var i = _uiEventsSubscribers[messageType].Count - 1; i >= 0; i--)
                {
                    var subscriber = _uiEventsSubscribers[messageType][i];

                    // Only a plain null reference is pruned here, unlike EventBus, so a subscriber
                    // that reports Equals(null) still receives the event.
                    if (subscriber == null)
                        _uiEventsSubscribers[messageType].RemoveAt(i);
                    else
                        subscriber.ReceiveUiEvent(message);
                }
        }
    }
}
