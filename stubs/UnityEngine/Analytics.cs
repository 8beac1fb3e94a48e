// Stand-in for Unity Analytics: custom events are printed instead of sent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// This returns nothing, unlike Unity's CustomEvent, which returns an AnalyticsResult.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            StringBuilder line = new StringBuilder("[analytics] " + customEventName);
            foreach (KeyValuePair<string, object> entry in eventData)
            {
                line.Append(' ').Append(entry.Key).Append('=').Append(Convert.ToString(entry.Value, CultureInfo.InvariantCulture));
            }

            Console.WriteLine(line.ToString());
        }
    }
}
