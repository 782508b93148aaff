// Stands in for Xamarin.Auth's AuthenticatorCompletedEventArgs: the outcome of a sign-in.
using System;

namespace Xamarin.Auth
{
    public class AuthenticatorCompletedEventArgs : EventArgs
    {
        public AuthenticatorCompletedEventArgs(Account account)
        {
            this.Account = account;
        }

        public bool IsAuthenticated => this.Account != null;

        public Account Account { get; }
    }
}
