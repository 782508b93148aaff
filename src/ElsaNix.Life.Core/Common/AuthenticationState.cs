using Xamarin.Auth;

namespace ElsaNix.Life.Core.Common
{
  /// <summary>
  /// Process-wide static state: every reader shares one authenticator and one user, and nothing
  /// here synchronizes writes to either property.
  /// </summary>
  public static class AuthenticationState
  {
    /// <summary>
    /// Gets or sets the authenticator.
    /// </summary>
    /// <value>
    /// The authenticator.
    /// </value>
    public static OAuth2Authenticator Authenticator { get; set; }
    /// <summary>
    /// Gets or sets the user information.
    /// </summary>
    /// <value>
    /// The user information.
    /// </value>
    public static UserInformation UserInformation { get; set; }
  }
}
