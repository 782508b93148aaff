using ElsaNix.Life.Core.ViewModels;
using System;
using System.Windows.Input;

namespace ElsaNix.Life.Core.Common.Fakes
{

  /// <summary>
  /// Fake settings view model. Uses for design and testing
  /// </summary>
  /// <seealso cref="ElsaNix.Life.Core.ViewModels.ISettingsViewModel" />
  public class FakeSettingsViewModel : ISettingsViewModel
  {
    /// <summary>
    /// Gets or sets the pair bridge button text.
    /// </summary>
    /// <value>
    /// The pair bridge button text.
    /// </value>
    public string PairBridgeButtonText { get; set; } = "Pair";
    /// <summary>
    /// Gets or sets the hue bridge ip.
    /// </summary>
    /// <value>
    /// The hue bridge ip.
    /// </value>
    public string HueBridgeIp { get; set; } = "192.168.0.2";
    /// <summary>
    /// Gets or sets a value indicating whether [hue bridge ip pair status].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [hue bridge ip pair status]; otherwise, <c>false</c>.
    /// </value>
    public bool HueBridgeIpPairStatus { get; set; }
    /// <summary>
    /// Gets or sets the user identifier.
    /// </summary>
    /// <value>
    /// The user identifier.
    /// </value>
    public string UserId { get; set; } = "FakeUserId";
    /// <summary>
    /// Gets or sets the synchronize time.
    /// </summary>
    /// <value>
    /// The synchronize time.
    /// </value>
    public string SyncTime { get; set; } = "2:20";
    /// <summary>
    /// Gets or sets the start device UUID.
    /// </summary>
    /// <value>
    /// The start device UUID.
    /// </value>
    public Guid HrDeviceUuid { get; set; } = Guid.Empty;
    /// <summary>
    /// Gets or sets the name of the start device.
    /// </summary>
    /// <value>
    /// The name of the start device.
    /// </value>
    public string HrDeviceName { get; set; } = "Fake Hr Device";
    /// <summary>
    /// Gets the start and stop command.
    /// </summary>
    /// <value>
    /// The start and stop command.
    /// </value>
    public ICommand StartAndStopCommand => throw new NotImplementedException();

    /// <summary>
    /// Disposes this instance.
    /// </summary>
    public void Dispose()
    {
    }
    /// <summary>
    /// Selects the device.
    /// </summary>
    /// <param name="device">The device.</param>
    public void SelectDevice(DeviceViewModel device)
    {
    }
    /// <summary>
    /// Starts the life CarioMood monitoring.
    /// </summary>
    public async System.Threading.Tasks.Task Start()
    {
    }
    /// <summary>
    /// Stops the life CarioMood monitoring.
    /// </summary>
    public async System.Threading.Tasks.Task Stop()
    {
    }
  }
}
