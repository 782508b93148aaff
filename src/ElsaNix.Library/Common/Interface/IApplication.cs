/*
 * Exposes the SimpleInjector container that ApplicationExtensions.GetInstance resolves from; the
 * running Application must implement this interface.
 */
using SimpleInjector;

namespace ElsaNix.Library.Common.Interface
{
    public interface IApplication
    {
        Container Container { get; set; }
    }
}
