/*
 * Event data tagged with a class type and event type, whose Result and Error are looked up in a
 * Parameters dictionary by the keys "result" and "error".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace TORVATRA.Unity
{
    [Obsolete("use TORVATRA.Unity.SdkPlugin instead.")]
    public class TaskEventArgs : EventArgs
    {
        public TaskEventArgs(TaskEventClassType classType, TaskEventType eventType)
        {
            ClassType = classType;
            EventType = eventType;
            Parameters = new Dictionary<string, object>();
        }
        public TaskEventClassType ClassType { get; private set; }
        public TaskEventType EventType { get; private set; }
        internal IDictionary<string, object> Parameters { get; private set; }

        public object Result
        {
            get { return Parameters.TryGetValue("result", out var result) ? result : null; }
        }

        public Exception Error
        {
            // The stored error must be a string; it is wrapped in a new Exception on every read,
            // so two reads give different objects.
            get { return Parameters.TryGetValue("error", out var error) ? new Exception((string)error) : null; }
        }
    }
}
