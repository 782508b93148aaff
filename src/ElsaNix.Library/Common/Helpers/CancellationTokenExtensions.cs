/*
 * Returns a Task that completes when the token is canceled. An already-canceled token completes it
 * at once, and a token that can never be canceled leaves it pending forever.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ElsaNix.Library.Common.Helpers
{
    public static class CancellationTokenExtensions
    {
        public static Task WhenCanceled(this CancellationToken token)
        {
            // RunContinuationsAsynchronously keeps awaiting code from running inline inside
            // whatever thread calls Cancel.
            var completion = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            token.Register(() => completion.TrySetResult(true));
            return completion.Task;
        }
    }
}
