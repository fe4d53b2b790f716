// Stand-in for WMI (System.Management) event watching, which Mono does not implement. A started
// watcher receives the events that the USB service stand-in raises for the event class its query
// names (__InstanceCreationEvent or __InstanceDeletionEvent), on a thread-pool thread as WMI would.
using System;
using System.Collections.Generic;
using System.Threading;

namespace System.Management
{
    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    public class EventArrivedEventArgs : EventArgs
    {
        public ManagementBaseObject NewEvent { get; internal set; }
    }

    public class WqlEventQuery
    {
        public string QueryString;

        public WqlEventQuery(string In_Query)
        {
            QueryString = In_Query;
        }
    }

    public class PropertyData
    {
        public object Value { get; internal set; }
    }

    public class PropertyDataCollection
    {
        private readonly Dictionary<string, object> mValues;

        internal PropertyDataCollection(Dictionary<string, object> In_Values)
        {
            mValues = In_Values;
        }

        public PropertyData this[string In_Name]
        {
            get { return new PropertyData { Value = mValues[In_Name] }; }
        }
    }

    public class ManagementBaseObject
    {
        public PropertyDataCollection Properties { get; private set; }
        public string ClassPath { get; private set; }

        internal ManagementBaseObject(string In_ClassPath, Dictionary<string, object> In_Properties)
        {
            ClassPath = In_ClassPath;
            Properties = new PropertyDataCollection(In_Properties);
        }
    }

    public class ManagementEventWatcher
    {
        private static readonly List<ManagementEventWatcher> mStarted = new List<ManagementEventWatcher>();

        public WqlEventQuery Query;
        public event EventArrivedEventHandler EventArrived;

        public void Start()
        {
            lock (mStarted)
            {
                mStarted.Add(this);
            }
        }

        public void Stop()
        {
            lock (mStarted)
            {
                mStarted.Remove(this);
            }
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// Hands an instance event for In_Target to every started watcher whose query names
        /// In_EventClass.
        /// </summary>
        internal static void RaiseEvent(string In_EventClass, ManagementBaseObject In_Target)
        {
            ManagementBaseObject newEvent = new ManagementBaseObject(In_EventClass, new Dictionary<string, object> { { "TargetInstance", In_Target } });
            lock (mStarted)
            {
                foreach (ManagementEventWatcher watcher in mStarted)
                {
                    // Matching is only a substring test on the query text, so a WHERE clause or
                    // WITHIN interval has no effect in this stub. WMI instead evaluates the whole
                    // WQL query and delivers only the events that satisfy it.
                    if (watcher.Query != null && watcher.Query.QueryString.Contains(In_EventClass))
                    {
                        ThreadPool.QueueUserWorkItem(_ => watcher.EventArrived?.Invoke(watcher, new EventArrivedEventArgs { NewEvent = newEvent }));
                    }
                }
            }
        }
    }
}
