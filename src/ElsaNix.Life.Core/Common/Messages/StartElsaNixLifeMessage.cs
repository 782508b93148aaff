using ElsaNix.Library.Interface;
using System;

namespace ElsaNix.Life.Core.Common.Messages
{
  /// <summary>
  /// The message for starting  monitoring
  /// </summary>
  /// <seealso cref="ElsaNix.Library.Interface.IMessage" />
  public class StartElsaNixLifeMessage : IMessage
  {
    /// <summary>
    /// Gets or sets the HR device mac.
    /// </summary>
    /// <value>
    /// The HR device mac.
    /// </value>
    public Guid HrDeviceMac { get; set; }

    /// <summary>
    /// Gets or sets the user identifier.
    /// </summary>
    /// <value>
    /// The user identifier.
    /// </value>
    public string UserId { get; set; }
  }
}
