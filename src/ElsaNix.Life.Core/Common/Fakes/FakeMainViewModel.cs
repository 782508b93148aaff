using ElsaNix.Life.Core.ViewModels;
using System.Windows.Input;

namespace ElsaNix.Life.Core.Common.Fakes
{
  /// <summary>
  /// Fake main view model. This is Uses for design and testing
  /// </summary>
  /// <seealso cref="ElsaNix.Life.Core.ViewModels.IMainViewModel" />
  public class FakeMainViewModel : IMainViewModel
  {
    /// <summary>
    /// Gets or sets a value indicating whether this instance is working.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is working; otherwise, <c>false</c>.
    /// </value>
    public bool IsWorking { get; set; }
    /// <summary>
    /// Gets the start and stop command.
    /// </summary>
    /// <value>
    /// The start and stop command.
    /// </value>
    public ICommand StartAndStopCommand => throw new System.NotImplementedException();
    /// <summary>
    /// Gets or sets the last intervals.
    /// </summary>
    /// <value>
    /// The last intervals.
    /// </value>
    public string LastIntervals { get; set; } = "100, 101";
    /// <summary>
    /// Gets or sets the device information.
    /// </summary>
    /// <value>
    /// The device information.
    /// </value>
    public string DeviceInfo { get; set; } = "Fake Polar[22:22:22:22:22:22] Connected";
    /// <summary>
    /// Gets or sets the start and stop button text.
    /// </summary>
    /// <value>
    /// The start and stop button text.
    /// </value>
    public string StartAndStopButtonText { get; set; } = "Start";
    /// <summary>
    /// Gets or sets the bridge status.
    /// </summary>
    /// <value>
    /// The bridge status.
    /// </value>
    public string BridgeStatus { get; set; } = "Connected";
    /// <summary>
    /// Gets the upload sessions command.
    /// </summary>
    /// <value>
    /// The upload sessions command.
    /// </value>
    public ICommand UploadSessionsCommand => throw new System.NotImplementedException();

    /// <summary>
    /// Disposes this instance.
    /// </summary>
    public void Dispose()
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
