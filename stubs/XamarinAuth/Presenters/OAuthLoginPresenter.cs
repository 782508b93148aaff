// Stands in for Xamarin.Auth.Presenters' OAuthLoginPresenter: starts the sign-in and returns at once.
namespace Xamarin.Auth.Presenters
{
    public class OAuthLoginPresenter
    {
        public void Login(OAuth2Authenticator authenticator)
        {
            _ = authenticator.RequestTokenAsync();
        }
    }
}
