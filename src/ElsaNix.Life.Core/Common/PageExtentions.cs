using Xamarin.Forms;

namespace ElsaNix.Life.Core.Common
{
  /// <summary>
  /// Page extentions
  /// </summary>
  public class PageExtentions
  {
  }
}
