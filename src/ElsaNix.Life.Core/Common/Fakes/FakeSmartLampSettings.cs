/*
 * Supplies fixed default settings for design and testing in place of stored settings. The device
 * id comes from FakeConstants, so it matches the fake device's identifier. OAuth, user and
 * location properties start as null, and DatabaseVersion starts at zero.
 */
using System;

namespace ElsaNix.Life.Core.Common.Fakes
{
  public class FakeSmartLampSettings : IElsaNixLifeSettings
  {
    public Guid HrDeviceUuid { get; set; } = FakeConstants.FakeDeviceId;

    public string HrDeviceName { get; set; } = "Fake Hr Device";

    public bool IsWorking { get; set; }

    public string HueBridgeIp { get; set; } = "192.168.0.22.22";

    public string UserId { get; set; } = "SomeUserId";

    public string HueBridgeApplicationKey { get; set; } = "SomeHueBridgeApplicationKey";

    public string HueBridgeApplicationName { get; set; } = "SmartLampApplication";

    public string HueBridgeDeviceName { get; set; } = "SmartLampDevice";

    /// <summary>
    /// ElsaNixLifeUploader passes this to GetEntitiesAsync as the package size for each upload
    /// pass.
    /// </summary>
    public int IntervalsPerPackage { get; set; } = 1000;

    public string BaseApiAddress { get; set; } = $"https://www.someFakeAddress.com/api";

    public string ConnectionString { get; set; } = "SmartLampDatabase";

    public int SyncTimeDeley { get; set; } = 1000;

    public string Oauth2ClientId { get; set; }

    public string Oauth2Scope { get; set; }

    public string Oauth2AuthorizeUrl { get; set; }

    public string Oauth2RedirectUrl { get; set; }

    /// <summary>
    /// Oauth2Token, a string, and OAuth2Token, an object, are separate properties whose names
    /// differ only by case.
    /// </summary>
    public string Oauth2Token { get; set; }

    public OAuth2Token OAuth2Token { get; set; }

    public OAuthSettings OAuthSettings { get; set; }

    /// <summary>
    /// Left null here, so the uploader's timestamp fix sends a null user name.
    /// </summary>
    public UserInformation UserInformation { get; set; }

    public LocationSettings LocationSettings { get; set; }

    public int DatabaseVersion { get; set; }
  }
}
