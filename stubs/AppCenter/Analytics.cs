// Stands in for Microsoft.AppCenter.Analytics: events the app reports; there is no analytics service here, so they go nowhere.
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
        /// <summary>
        /// Empty in this stub; the AppCenter SDK records the event.
        /// </summary>
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
        }
    }
}
