// Stand-in for Unity Analytics, UnityEngine.Analytics.Analytics (service not available here): each event is recorded and logged; nothing is sent.
namespace UnityEngine.Analytics
{
    using System.Collections.Generic;
    using System.Linq;

    public static class Analytics
    {
        private static readonly List<KeyValuePair<string, Dictionary<string, object>>> Recorded =
            new List<KeyValuePair<string, Dictionary<string, object>>>();

        /// <summary>
        /// The events in the order they were given: name and a copy of the parameters.
        /// </summary>
        public static IReadOnlyList<KeyValuePair<string, Dictionary<string, object>>> RecordedEvents
        {
            get { return Recorded; }
        }

        public static void CustomEvent(string customEventName)
        {
            CustomEvent(customEventName, null);
        }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var data = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            Recorded.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, data));
            var text = string.Join(", ", data.Select(p => p.Key + "=" + p.Value));
            Debug.Log("[Analytics] " + customEventName + (text.Length > 0 ? " {" + text + "}" : ""));
        }
    }
}
