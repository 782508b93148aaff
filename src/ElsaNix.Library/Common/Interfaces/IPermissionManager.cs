/*
 * Declares one parameterless asynchronous check that completes without a result value.
 */
using System.Threading.Tasks;

namespace ElsaNix.Library.Common.Interfaces
{
    public interface IPermissionManager
    {
        Task CheckAsync();
    }
}
