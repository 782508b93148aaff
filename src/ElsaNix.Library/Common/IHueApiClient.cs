/*
 * Declares an interface with no members.
 */
namespace ElsaNix.Library.Common
{
    public interface IHueApiClient
    {
    }
}
