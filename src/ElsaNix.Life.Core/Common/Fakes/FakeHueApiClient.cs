using ElsaNix.Library.Common;
using ElsaNix.Library.Common.Messages;
using System;
using System.Threading.Tasks;

namespace ElsaNix.Life.Core.Common.Fakes
{
  /// <summary>
  /// Fake hue API client. Uses for Designes and testing.
  /// </summary>
  /// <seealso cref="ElsaNix.Library.Common.IHueApiClient" />
  public class FakeHueApiClient : IHueApiClient
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="FakeHueApiClient"/> class.
    /// </summary>
    public FakeHueApiClient()
    {
      // Starts paired but not connected, so CheckConnection reports false until ConnectAsync is
      // called.
      IsPaired = true;
    }
    /// <summary>
    /// Gets a value indicating whether this instance is connected.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is connected; otherwise, <c>false</c>.
    /// </value>
    public bool IsConnected { get; set; }
    /// <summary>
    /// Gets or sets a value indicating whether this instance is paired.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is paired; otherwise, <c>false</c>.
    /// </value>
    public bool IsPaired { get; set; }

    /// <summary>
    /// Gets or sets the color.
    /// </summary>
    /// <value>
    /// The color.
    /// </value>
    public string Color { get; set; }

    /// <summary>
    /// Checks the connection.
    /// </summary>
    public async Task<bool> CheckConnection()
    {
      // Returns only the flag set by ConnectAsync or DisconnectAsync. No bridge is contacted.
      return IsConnected;
    }

    /// <summary>
    /// Connects the asynchronous.
    /// </summary>
    public async Task ConnectAsync()
    {
      // These async methods contain no await, so they run synchronously and return an already
      // completed task.
      IsConnected = true;
    }

    /// <summary>
    /// Disconnects the asynchronous.
    /// </summary>
    public async Task DisconnectAsync()
    {
      IsConnected = false;
    }

    /// <summary>
    /// Gets the bridge information message asynchronous.
    /// </summary>
    public Task<BridgeMessage> GetBridgeInfoMessageAsync()
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Pairs the asynchronous.
    /// </summary>
    public async Task PairAsync()
    {
      // PairAsync and UnPairAsync only toggle IsPaired. IsConnected is left as it was.
      IsPaired = true;
    }

    /// <summary>
    /// Sets the color asynchronous.
    /// </summary>
    /// <param name="RgbColor">Color of the RGB.</param>
    /// <param name="brightness">The brightness.</param>
    public async Task SetColorAsync(string RgbColor, byte? brightness)
    {
      // Only the color string is recorded, and it is stored exactly as passed.
      Color = RgbColor;
    }

    /// <summary>
    /// Uns the pair asynchronous.
    /// </summary>
    public async Task UnPairAsync()
    {
      IsPaired = false;
    }
  }
}
