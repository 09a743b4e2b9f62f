/*
 * Keeps one list of model-view subscribers, adding each at most once, and delivers every published
 * message to all of them along with the sender.
 */
using System.Collections.Generic;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.ModelViewEvent
{
    public class ModelViewEventBroadcaster : IModelViewEventBroadcaster
    {
        private readonly List<IModelViewSubscriber> _subscribers = new List<IModelViewSubscriber>();

        public void Subscribe(IModelViewSubscriber subscriber)
        {
            if (!_subscribers.Contains(subscriber)) _subscribers.Add(subscriber);
        }

        public void Unsubscribe(IModelViewSubscriber subscriber)
        {
            if (_subscribers.Contains(subscriber)) _subscribers.Remove(subscriber);
        }

        public void Publish(string type, object body = null, IModelViewEventBroadcaster mainBroadcaster = null)
        {
            // When this broadcaster relays for another one, subscribers see mainBroadcaster as the
            // sender instead of this relay.
            var whoEvenSent = mainBroadcaster ?? this;

            // The backward walk lets null entries be removed during the loop without skipping any
            // subscriber.
            for (var i = _subscribers.Count - 1; i >= 0; i--)
            {
                if (_subscribers[i] == null)
                {
                    _subscribers.RemoveAt(i);
                    continue;
                }

                _subscribers[i].OnNewMessage(whoEvenSent, type, body);
            }
        }
    }
}
