// Stands in for Microsoft.AppCenter.Crashes: errors the app reports, written to standard error.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            var details = properties == null || properties.Count == 0
                ? string.Empty
                : " (" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + ")";
            // Written to stderr here; AppCenter reports it.
            Console.Error.WriteLine($"[Crashes] {exception}{details}");
        }
    }
}
