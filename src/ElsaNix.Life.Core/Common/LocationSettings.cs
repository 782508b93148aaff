using Plugin.Geolocator.Abstractions;

namespace ElsaNix.Life.Core.Common
{
  /// <summary>
  /// Plain data bag of options for Plugin.Geolocator listening. Times are int milliseconds, so the
  /// maximum is 2,147,483,647 ms, about 24.8 days, and they need converting wherever a TimeSpan is
  /// required. DeferralDistanceMeters is nullable, so an unset distance stays distinct from 0.
  /// Nothing here checks for negative values.
  /// </summary>
  public class LocationSettings
  {
    /// <summary>
    /// Gets or sets the minimum time in milliseconds.
    /// </summary>
    /// <value>
    /// The minimum time in milliseconds.
    /// </value>
    public int MinimumTimeInMilliseconds { get; set; }
    /// <summary>
    /// Gets or sets the minimum distance.
    /// </summary>
    /// <value>
    /// The minimum distance.
    /// </value>
    public double MinimumDistance { get; set; }
    /// <summary>
    /// Gets or sets the include heading.
    /// </summary>
    /// <value>
    /// The include heading.
    /// </value>
    public bool IncludeHeading { get; set; }
    /// <summary>
    /// Gets or sets the allow background updates.
    /// </summary>
    /// <value>
    /// The allow background updates.
    /// </value>
    public bool AllowBackgroundUpdates { get; set; }
    /// <summary>
    /// Gets or sets the defer location updates.
    /// </summary>
    /// <value>
    /// The defer location updates.
    /// </value>
    public bool DeferLocationUpdates { get; set; }
    /// <summary>
    /// Gets or sets the deferral distance meters.
    /// </summary>
    /// <value>
    /// The deferral distance meters.
    /// </value>
    public double? DeferralDistanceMeters { get; set; }
    /// <summary>
    /// Gets or sets the listen for significant changes.
    /// </summary>
    /// <value>
    /// The listen for significant changes.
    /// </value>
    public bool ListenForSignificantChanges { get; set; }
    /// <summary>
    /// Gets or sets the pause location updates automatically.
    /// </summary>
    /// <value>
    /// The pause location updates automatically.
    /// </value>
    public bool PauseLocationUpdatesAutomatically { get; set; }
    /// <summary>
    /// Gets or sets the deferral time in milliseconds.
    /// </summary>
    /// <value>
    /// The deferral time in milliseconds.
    /// </value>
    public int DeferralTimeInMilliseconds { get; set; }
    /// <summary>
    /// Gets or sets the type of the activity.
    /// </summary>
    /// <value>
    /// The type of the activity.
    /// </value>
    public ActivityType ActivityType { get; set; }
  }
}
