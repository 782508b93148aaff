namespace ElsaNix.Life.Core.Common
{
  /// <summary>
  /// OAuth2 authorization URIs, client keys, usernames, passwords and token access URIs are passed the OAuth2Authenticator constructor.
  /// </summary>
  public class OAuthSettings
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="OAuthSettings" /> class.
    /// </summary>
    /// <param name="clientId">The client identifier.</param>
    /// <param name="clientSecret">The client secret.</param>
    /// <param name="scope">The scope.</param>
    /// <param name="authorizeUrl">The authorize URL.</param>
    /// <param name="tokenUrl">The token URL.</param>
    /// <param name="redirectUrl">The redirect URL.</param>
    /// <param name="isUsingNativeUI">if set to <c>true</c> [is using native UI].</param>
    public OAuthSettings(
      string clientId,
      string clientSecret,
      string scope,
      string authorizeUrl,
      string tokenUrl,
      string redirectUrl,
      bool isUsingNativeUI)
    {
      // Values are stored exactly as given, with no null, empty or URL format checks.
      ClientId = clientId;
      ClientSecret = clientSecret;
      Scope = scope;
      AuthorizeUrl = authorizeUrl;
      // TokenUrl and IsUsingNativeUI keep public setters, so they can change after construction.
      // The other five values are fixed once this constructor has run.
      TokenUrl = tokenUrl;
      RedirectUrl = redirectUrl;
      IsUsingNativeUI = isUsingNativeUI;
    }

    /// <summary>
    /// Gets the client identifier.
    /// </summary>
    /// <value>
    /// The client identifier.
    /// </value>
    public string ClientId { get; private set; }
    /// <summary>
    /// Gets the client secret.
    /// </summary>
    /// <value>
    /// The client secret.
    /// </value>
    public string ClientSecret { get; private set; }
    /// <summary>
    /// Gets the scope.
    /// </summary>
    /// <value>
    /// The scope.
    /// </value>
    public string Scope { get; private set; }
    /// <summary>
    /// Gets the authorize URL.
    /// </summary>
    /// <value>
    /// The authorize URL.
    /// </value>
    public string AuthorizeUrl { get; private set; }
    /// <summary>
    /// Gets or sets the token URL.
    /// </summary>
    /// <value>
    /// The token URL.
    /// </value>
    public string TokenUrl { get; set; }
    /// <summary>
    /// Gets the redirect URL.
    /// </summary>
    /// <value>
    /// The redirect URL.
    /// </value>
    public string RedirectUrl { get; private set; }
    /// <summary>
    /// Gets or sets a value indicating whether this instance is using native UI.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is using native UI; otherwise, <c>false</c>.
    /// </value>
    public bool IsUsingNativeUI { get; set; }
  }
}
