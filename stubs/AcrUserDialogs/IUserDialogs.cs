// Stands in for Acr.UserDialogs: the dialogs the app shows, here written to standard output.
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null);

        IProgressDialog Progress(ProgressDialogConfig config);
    }
}
