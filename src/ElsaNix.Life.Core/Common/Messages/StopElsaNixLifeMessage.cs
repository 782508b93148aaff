using ElsaNix.Library.Interface;

namespace ElsaNix.Life.Core.Common.Messages
{
  /// <summary>
  /// Stop smart lamp message
  /// </summary>
  /// <seealso cref="ElsaNix.Library.Interface.IMessage" />
  public class StopElsaNixLifeMessage: IMessage
  {
  }
}
