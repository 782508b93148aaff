// Stands in for Xamarin.Auth's Account: the signed-in account's properties (the token answer's fields).
using System.Collections.Generic;

namespace Xamarin.Auth
{
    public class Account
    {
        public Account(Dictionary<string, string> properties)
        {
            this.Properties = properties;
        }

        public Dictionary<string, string> Properties { get; }
    }
}
