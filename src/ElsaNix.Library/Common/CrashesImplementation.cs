/*
 * Forwards error reports to App Center's Crashes.TrackError and passes the optional string
 * properties through unchanged, so callers of ICrashes need no direct App Center reference.
 */
using System;
using System.Collections.Generic;
using ElsaNix.Library.Common.Interfaces;
using Microsoft.AppCenter.Crashes;

namespace ElsaNix.Library.Common
{
    public class CrashesImplementation : ICrashes
    {
        public void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            Crashes.TrackError(exception, properties);
        }
    }
}
