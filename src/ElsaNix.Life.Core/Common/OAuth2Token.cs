namespace ElsaNix.Life.Core.Common
{
  /// <summary>
  /// OAuth token class
  /// </summary>
  public class OAuth2Token
  {
    /// <summary>
    /// Determines whether this instance is valid.
    /// </summary>
    /// <returns>
    ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
    /// </returns>
    public bool isValid()
    {
      // Both Token and AccessToken must be non-empty. RefreshToken is not checked and no expiry is
      // kept, so true does not mean the server still accepts the token.
      return !string.IsNullOrEmpty(Token) && !string.IsNullOrEmpty(AccessToken);
    }

    /// <summary>
    /// Gets or sets the access token.
    /// </summary>
    /// <value>
    /// The access token.
    /// </value>
    public string AccessToken { get; set; }
    /// <summary>
    /// Gets or sets the refresh token.
    /// </summary>
    /// <value>
    /// The refresh token.
    /// </value>
    public string RefreshToken { get; set; }
    /// <summary>
    /// Gets or sets the token.
    /// </summary>
    /// <value>
    /// The token.
    /// </value>
    public string Token { get; set; }
  }
}
