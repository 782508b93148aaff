// Stands in for Xamarin.Auth's AuthenticatorErrorEventArgs: why a sign-in failed.
using System;

namespace Xamarin.Auth
{
    public class AuthenticatorErrorEventArgs : EventArgs
    {
        public AuthenticatorErrorEventArgs(string message, Exception exception)
        {
            this.Message = message;
            this.Exception = exception;
        }

        public string Message { get; }

        public Exception Exception { get; }
    }
}
