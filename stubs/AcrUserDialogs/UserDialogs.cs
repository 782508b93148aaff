// Stands in for Acr.UserDialogs: the one dialog service, writing alerts and progress to standard output.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; } = new UserDialogs();

        public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null)
        {
            Console.WriteLine($"[{title ?? "Alert"}] {message}");
            // The task completes at once here, whereas Acr.UserDialogs completes it only when the
            // user dismisses the alert.
            return Task.CompletedTask;
        }

        public IProgressDialog Progress(ProgressDialogConfig config)
        {
            return new ConsoleProgressDialog(config.Title);
        }

        private class ConsoleProgressDialog : IProgressDialog
        {
            private readonly string title;

            private bool disposed;

            public ConsoleProgressDialog(string title)
            {
                this.title = title;
                Console.WriteLine($"[Progress] {this.title}...");
            }

            public void Dispose()
            {
                if (this.disposed)
                {
                    return;
                }

                this.disposed = true;
                Console.WriteLine($"[Progress] {this.title}: done");
            }
        }
    }
}
