// Stands in for UnityEngine.Analytics.Analytics (Unity Analytics): custom events are printed to standard output.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            string data = eventData == null ? "" : string.Join(",", eventData.Select(p => p.Key + "=" + p.Value).ToArray());
            Console.Out.WriteLine("Analytics: " + customEventName + " {" + data + "}");
        }
    }
}
