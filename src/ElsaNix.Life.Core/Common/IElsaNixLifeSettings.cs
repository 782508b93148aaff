/*
 * Contract for the app's stored settings: HrDevice identity, batch size, API address, database
 * connection and version, sync delay, working flag, OAuth token and settings, user and location
 * data.
 */
using System;

namespace ElsaNix.Life.Core.Common
{
    public interface IElsaNixLifeSettings
    {
        Guid HrDeviceUuid { get; set; }
        string HrDeviceName { get; set; }
        int IntervalsPerPackage { get; set; }
        string BaseApiAddress { get; set; }
        string ConnectionString { get; set; }
        int DatabaseVersion { get; set; }
        bool IsWorking { get; set; }
        int SyncTimeDeley { get; set; }
        OAuth2Token OAuth2Token { get; set; }
        OAuthSettings OAuthSettings { get; set; }
        UserInformation UserInformation { get; set; }
        /// <summary>
        /// The only member without a setter, so callers read it and cannot assign it.
        /// </summary>
        string UserId { get; }
        LocationSettings LocationSettings { get; set; }
    }
}
