using System;

namespace ElsaNix.Life.Core.Common.Fakes
{
  /// <summary>
  /// Fake device constants.
  /// </summary>
  public static class FakeConstants
  {
    /// <summary>
    /// The fake device identifier
    /// </summary>
    public static Guid FakeDeviceId = Guid.Parse("00000000-0000-0000-0000-111111111111");
    /// <summary>
    /// The fake device RSSI
    /// </summary>
    public const int FakeDeviceRssi = 100;
    /// <summary>
    /// The fake device name
    /// </summary>
    public const string FakeDeviceName = "Fake HR Polar";
    /// <summary>
    /// The fake service identifier
    /// </summary>
    public static Guid FakeServiceId = Guid.Parse("fa18523a-cf32-4875-81f1-097213f8dd2b");
    /// <summary>
    /// The fake service name
    /// </summary>
    public const string FakeServiceName = "Fake HR Service";
    /// <summary>
    /// The fake characteristic name
    /// </summary>
    public const string FakeCharacteristicName = "Fake HR Characteristic";
  }
}
