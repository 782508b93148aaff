// Stands in for Xamarin.Auth's GetUsernameAsyncFunc delegate (the optional argument of OAuth2Authenticator).
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Auth
{
    public delegate Task<string> GetUsernameAsyncFunc(IDictionary<string, string> accountProperties);
}
