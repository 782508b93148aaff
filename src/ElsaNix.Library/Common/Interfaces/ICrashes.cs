/*
 * Abstracts crash reporting of an exception with optional string properties; CrashesImplementation
 * forwards these reports to App Center.
 */
using System;
using System.Collections.Generic;

namespace ElsaNix.Library.Common.Interfaces
{
    public interface ICrashes
    {
        void TrackError(Exception exception, IDictionary<string, string> properties = null);
    }
}
