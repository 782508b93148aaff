using ElsaNix.Life.Core.ViewModels;

namespace ElsaNix.Life.Core.Common.Fakes
{
  /// <summary>
  /// Fake device selector view model.
  /// </summary>
  /// <seealso cref="ElsaNix.Life.Core.ViewModels.IDeviceSelectorViewModel" />
  public class FakeDeviceSelectorViewModel : IDeviceSelectorViewModel
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="FakeDeviceSelectorViewModel"/> class.
    /// </summary>
    public FakeDeviceSelectorViewModel()
    {
      // Starts with an empty list so bound views see no devices rather than null.
      // LoadDevicesCommand is left null, and the methods do nothing.
      Devices = new System.Collections.Generic.List<DeviceViewModel>();
    }
    /// <summary>
    /// Gets or sets the devices.
    /// </summary>
    /// <value>
    /// The devices.
    /// </value>
    public System.Collections.Generic.ICollection<DeviceViewModel> Devices { get; set; }
    /// <summary>
    /// Gets or sets the load devices command.
    /// </summary>
    /// <value>
    /// The load devices command.
    /// </value>
    public System.Windows.Input.ICommand LoadDevicesCommand { get; set; }

    /// <summary>
    /// Gets or sets the test.
    /// </summary>
    /// <value>
    /// The test.
    /// </value>
    public string Test { get; set; }

    /// <summary>
    /// Selects the device.
    /// </summary>
    /// <param name="device">The device.</param>
    public void SelectDevice(DeviceViewModel device)
    {
    }

    /// <summary>
    /// Stops the scan.
    /// </summary>
    public void StopScan()
    {
    }

    /// <inheritdoc/>
    public void Dispose()
    {
    }
  }
}
