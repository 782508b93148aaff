/*
 * Declares an asynchronous upload that can be stopped through a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ElsaNix.Library.Common.Interfaces
{
    public interface IUploader
    {
        Task UploadAsync(CancellationToken token);
    }
}
