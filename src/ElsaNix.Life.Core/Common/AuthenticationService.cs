/*
 * Runs an OAuth2 login through Xamarin.Auth and keeps the resulting token and user profile in the
 * injected settings, publishing each change of logged-in state on an observable. The presenter and
 * authenticator are built from the stored OAuth settings and rebuilt by InitOAuth2 after logout,
 * after an unauthenticated completion, and when native UI is switched off. On a successful
 * completion the token is parsed from the account properties, then the profile is fetched from
 * /users/me on the token URL's host; if that fetch fails, LogOut runs. On Android, a native-UI
 * login that throws or reports an error is retried with native UI turned off.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ElsaNix.Library.Common.Interfaces;
using ElsaNix.Library.Interface;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Xamarin.Auth;
using Xamarin.Auth.Presenters;
using Xamarin.Forms;
using static System.Linq.Enumerable;

namespace ElsaNix.Life.Core.Common
{
    public class AuthenticationService
    {
        private const string Tag = "AuthenticationService";

        private readonly IElsaNixLifeSettings settings;

        private readonly ILoggingService loggingService;

        private readonly ICrashes crashes;

        private readonly IUserDialogs userDialogs;

        private OAuthLoginPresenter presenter;

        /// <summary>
        /// Replaced on every InitOAuth2 call; LogIn, the Android fallback and OnPageLoading all act
        /// on whichever instance is current at the time.
        /// </summary>
        private OAuth2Authenticator authenticator;

        public AuthenticationService(IElsaNixLifeSettings settings, ILoggingService loggingService, ICrashes crashes, IUserDialogs userDialogs)
        {
            this.settings = settings;
            this.loggingService = loggingService;
            this.crashes = crashes;
            this.userDialogs = userDialogs;

            this.InitOAuth2();
            // A BehaviorSubject seeded with whether a token is already stored, so a subscriber
            // gets the current state at once instead of waiting for the next login or logout.
            this.WhenAuthenticationChanged = new BehaviorSubject<bool>(this.Token != null);
        }

        private void InitOAuth2()
        {
            if (this.authenticator != null)
            {
                this.authenticator.Completed -= this.OnCompletedAuthentication();
                this.authenticator.Error -= this.OnErrorAuthentication();
            }

            // Both objects are rebuilt from the settings as they are stored right now, so a
            // changed IsUsingNativeUI flag takes effect from this point.
            this.presenter = new OAuthLoginPresenter();
            this.authenticator = this.GetOAuth2Authenticator();

            this.authenticator.Completed += this.OnCompletedAuthentication();
            this.authenticator.Error += this.OnErrorAuthentication();
        }

        private EventHandler<AuthenticatorErrorEventArgs> OnErrorAuthentication()
        {
            return (a, e) =>
            {
                this.loggingService.Error(e.Exception, $"{Tag} Error Accused {e.Message}");

                // With native UI on, an error triggers the fallback, which only acts on Android;
                // otherwise the error is only logged.
                if (this.oAuthSettings.IsUsingNativeUI)
                {
                    this.AnotherAuthorizationMethod();
                }
            };
        }

        private EventHandler<AuthenticatorCompletedEventArgs> OnCompletedAuthentication()
        {
            return async (a, e) =>
            {
                if (e.IsAuthenticated == true)
                {
                    // The token is stored before the profile request, so if that request fails,
                    // LogOut clears it again.
                    this.Token = this.ParseToken(e.Account.Properties);
                    try
                    {
                        this.UserInformation = await this.ParseUserInformationAsync(new HttpClient(), this.Token.AccessToken);
                    }
                    catch (Exception ex)
                    {
                        this.crashes.TrackError(ex);
                        // LogOut already emits false, and the return keeps the OnNext below from
                        // emitting a second value.
                        this.LogOut();
                        return;
                    }
                }
                else
                {
                    // A cancelled or failed login leaves a fresh authenticator ready for the next
                    // LogIn call.
                    this.InitOAuth2();
                }

                ((ISubject<bool>)this.WhenAuthenticationChanged).OnNext(e.IsAuthenticated);
            };
        }

        /// <summary>
        /// The handlers cast this back to ISubject&lt;bool&gt;, so anything assigned here must also
        /// implement that interface.
        /// </summary>
        public IObservable<bool> WhenAuthenticationChanged { get; set; }

        public UserInformation UserInformation
        {
            get => this.settings.UserInformation;
            set => this.settings.UserInformation = value;
        }

        public OAuth2Token Token
        {
            get => this.settings.OAuth2Token;
            set => this.settings.OAuth2Token = value;
        }

        /// <summary>
        /// Read from settings on every access, so changes written by AnotherAuthorizationMethod are
        /// seen immediately.
        /// </summary>
        private OAuthSettings oAuthSettings => this.settings.OAuthSettings;

        public void LogIn()
        {
            // Does nothing while both a profile and a token are stored; either one missing starts
            // a new login.
            if (this.UserInformation == null || this.Token == null)
            {
                try
                {
                    this.presenter.Login(this.authenticator);
                }
                catch (Exception e)
                {
                    this.crashes.TrackError(e);
                    this.AnotherAuthorizationMethod();
                }
            }
        }

        private void AnotherAuthorizationMethod()
        {
            // A single retry: native UI is turned off and written back to settings, so
            // GetOAuth2Authenticator builds the rebuilt authenticator in non-native mode.
            if (Device.RuntimePlatform == Device.Android && this.oAuthSettings.IsUsingNativeUI == true)
            {
                var oAuthSettings = this.oAuthSettings;
                oAuthSettings.IsUsingNativeUI = false;
                this.settings.OAuthSettings = oAuthSettings;
                this.InitOAuth2();
                try
                {
                    this.presenter.Login(this.authenticator);
                }
                catch (Exception e)
                {
                    this.crashes.TrackError(e);
                    // If the non-native attempt also throws, the stored flag goes back to native
                    // UI, so the next attempt starts in native mode again.
                    oAuthSettings.IsUsingNativeUI = true;
                    this.settings.OAuthSettings = oAuthSettings;
                }
            }
        }

        public void LogOut()
        {
            // Clearing the token and profile also makes LogIn start a full login next time.
            this.Token = null;
            this.UserInformation = null;
            this.InitOAuth2();
            ((ISubject<bool>)this.WhenAuthenticationChanged).OnNext(false);
        }

        public void OnPageLoading(Uri uri)
        {
            // Must go to the current authenticator, since InitOAuth2 replaces it.
            this.authenticator.OnPageLoading(uri);
        }

        private OAuth2Authenticator GetOAuth2Authenticator()
        {
            // Each Uri constructor throws if its stored URL string is null or not a valid absolute
            // URI.
            return new OAuth2Authenticator(this.oAuthSettings.ClientId, this.oAuthSettings.ClientSecret, this.oAuthSettings.Scope, new Uri(this.oAuthSettings.AuthorizeUrl), new Uri(this.oAuthSettings.RedirectUrl), new Uri(this.oAuthSettings.TokenUrl), null, this.oAuthSettings.IsUsingNativeUI);
        }

        private async Task<UserInformation> ParseUserInformationAsync(HttpClient client, string accessToken)
        {
            client.BaseAddress = new Uri(new Uri(this.oAuthSettings.TokenUrl).GetLeftPart(UriPartial.Authority));
            var request = new HttpRequestMessage(HttpMethod.Get, $"/users/me?access_token={accessToken}");
            request.Headers.Add("Authorization", $"Bearer {accessToken}");
            request.Headers.TryAddWithoutValidation("Content-Type", "x-www-form-urlencoded");

            var response = await client.SendAsync(request);
            // EnsureSuccessStatusCode throws on any non-2xx status; the completion handler catches
            // that and logs out.
            string content = await response.EnsureSuccessStatusCode().Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<UserInformation>(content, new JsonSerializerSettings()
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver()
            });
        }

        private OAuth2Token ParseToken(Dictionary<string, string> properties)
        {
            // Dictionary keys are unique, so at most one pair matches; a missing key gives a
            // default KeyValuePair whose Value is null, so absent properties become null fields.
            string accessToken = properties.SingleOrDefault(p => p.Key == "access_token").Value;
            string refreshToken = properties.SingleOrDefault(p => p.Key == "refresh_token").Value;
            string idToken = properties.SingleOrDefault(p => p.Key == "id_token").Value;

            return new OAuth2Token()
            {
                AccessToken = accessToken,
                RefreshToken = refreshToken,
                Token = idToken,
            };
        }
    }
}
