// Stand-in for Firebase's Firebase.Analytics.FirebaseAnalytics and Parameter (library not available here): events are recorded and logged; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }

        public override string ToString()
        {
            return Name + "=" + Value;
        }
    }

    /// <summary>One logged event, as the stand-in keeps it.</summary>
    public sealed class LoggedEvent
    {
        public LoggedEvent(string name, Parameter[] parameters)
        {
            Name = name;
            Parameters = parameters;
        }

        public string Name { get; private set; }

        public Parameter[] Parameters { get; private set; }
    }

    public static class FirebaseAnalytics
    {
        private static readonly object Lock = new object();
        private static readonly List<LoggedEvent> Events = new List<LoggedEvent>();
        private static bool _collectionEnabled = true;

        /// <summary>The events recorded so far, oldest first (a copy).</summary>
        public static List<LoggedEvent> RecordedEvents
        {
            get
            {
                lock (Lock)
                {
                    return new List<LoggedEvent>(Events);
                }
            }
        }

        /// <summary>While off, events are dropped. May be called from any thread.</summary>
        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            lock (Lock)
            {
                _collectionEnabled = enabled;
            }
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Parameter[] copy = parameters == null ? new Parameter[0] : (Parameter[])parameters.Clone();
            lock (Lock)
            {
                if (!_collectionEnabled)
                {
                    return;
                }

                Events.Add(new LoggedEvent(name, copy));
            }

            Debug.Log("Firebase analytics event (not sent): " + name + (copy.Length > 0 ? " " + string.Join<Parameter>(", ", copy) : ""));
        }
    }
}
