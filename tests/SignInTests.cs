/*
 * Drives sign-in against a local Listener that stands in for the OAuth and user servers. It picks
 * a status and a JSON body by request path and records each request. SignedOutAt starts signed out
 * with both OAuth endpoints at that address, and the tests then check the settings sign-in leaves
 * behind and the page the app shows.
 */
using System.Linq;
using System.Threading.Tasks;
using ElsaNix.Life.Core.Common;
using ElsaNix.Life.Core.Views;
using Xamarin.Forms;
using Xunit;

namespace ElsaNix.Life.Tests
{
    public class SignInTests
    {
        /// <summary>
        /// Both the authorize and the token endpoints point at the given Listener address.
        /// </summary>
        private static ElsaNixLifeSettings SignedOutAt(string address)
        {
            var settings = Support.Settings(signedIn: false);
            settings.OAuthSettings = new OAuthSettings("client", "secret", null, address + "/oauth2/authorize", address + "/oauth2/access_token", "com.elsanix.life:/oauth2redirect", true);
            return settings;
        }

        [Fact]
        public async Task SigningInStoresTheTokenAndTheUserAndShowsTheTabsUntilLogOut()
        {
            // The token path returns tokens, and every other path, including the user request,
            // returns the profile for Alice Example.
            using (var server = new Listener(path => path.StartsWith("/oauth2/access_token")
                ? (200, "{\"access_token\":\"a1\",\"refresh_token\":\"r1\",\"id_token\":\"i1\"}")
                : (200, "{\"userName\":\"alice\",\"email\":\"alice@example.com\",\"firstName\":\"Alice\",\"lastName\":\"Example\"}")))
            {
                var settings = SignedOutAt(server.Address);
                using (var app = new TestApp())
                {
                    var authentication = app.Get<AuthenticationService>();

                    ((Button)((LoginPage)Application.Current.MainPage).Content).SendPressed();

                    // The button pressed above starts a sign-in that finishes in the background,
                    // so the switch to a NavigationPage is polled.
                    await Support.Eventually(() => Application.Current.MainPage is NavigationPage);
                    Assert.Equal("a1", settings.OAuth2Token.AccessToken);
                    Assert.Equal("Alice Example", settings.UserInformation.FullName);
                    // The stored user id is the email, not the user name.
                    Assert.Equal("alice@example.com", settings.UserId);
                    // The profile is fetched with the new access token passed as a query
                    // parameter.
                    Assert.Contains(server.Requests, x => x.Path == "/users/me?access_token=a1");

                    // LogOut must return to the login page at once and clear both the token and
                    // the user.
                    authentication.LogOut();

                    Assert.IsType<LoginPage>(Application.Current.MainPage);
                    Assert.Null(settings.OAuth2Token);
                    Assert.Null(settings.UserInformation);
                }
            }
        }

        [Fact]
        public async Task AFailedUserRequestAfterTheTokenStaysOnTheLoginPage()
        {
            using (var server = new Listener(path => path.StartsWith("/oauth2/access_token") ? (200, "{\"access_token\":\"a1\"}") : (500, "{}")))
            {
                var settings = SignedOutAt(server.Address);
                using (var app = new TestApp())
                {
                    app.Get<AuthenticationService>().LogIn();

                    // The two requests are the token request and the user request; the user
                    // request's 500 must undo the stored token, so that is polled after the count.
                    await Support.Eventually(() => server.Requests.Count == 2);
                    await Support.Eventually(() => settings.OAuth2Token == null);
                    Assert.Null(settings.UserInformation);
                    Assert.IsType<LoginPage>(Application.Current.MainPage);
                }
            }
        }

        [Fact]
        public async Task AFailedSignInFallsBackOnceAndStaysOnTheLoginPage()
        {
            using (var server = new Listener(path => (500, "{}")))
            {
                var settings = SignedOutAt(server.Address);
                using (var app = new TestApp())
                {
                    app.Get<AuthenticationService>().LogIn();

                    // Every request fails. Two requests, with no third after the 300 ms pause, and
                    // IsUsingNativeUI switched off show a single retry without the native UI and
                    // no further attempts.
                    await Support.Eventually(() => server.Requests.Count == 2);
                    await Task.Delay(300);
                    Assert.Equal(2, server.Requests.Count);
                    Assert.False(settings.OAuthSettings.IsUsingNativeUI);
                    Assert.IsType<LoginPage>(Application.Current.MainPage);
                    Assert.Null(settings.OAuth2Token);
                }
            }
        }
    }
}
