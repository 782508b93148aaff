/*
 * Contract for a cancellable background task that can be given a start message.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ElsaNix.Library.Interface
{
    public interface IBackgroundService
    {
        Task RunAsync(CancellationToken token);
        void SetStartMessage(IMessage startMessage);
    }
}
