// Stands in for Acr.UserDialogs: the progress dialog the app closes by disposing it.
using System;

namespace Acr.UserDialogs
{
    public interface IProgressDialog : IDisposable
    {
    }
}
