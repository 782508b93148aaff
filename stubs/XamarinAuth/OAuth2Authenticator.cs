// Stands in for Xamarin.Auth's OAuth2Authenticator: here it asks the token URL for a token with the client's id and secret.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Xamarin.Auth
{
    public class OAuth2Authenticator
    {
        private static readonly HttpClient Client = new HttpClient();

        private readonly string clientId;

        private readonly string clientSecret;

        private readonly string scope;

        private readonly Uri accessTokenUrl;

        // There is no browser here: the authorize and redirect URLs, the user name callback and the native UI flag are not used.
        public OAuth2Authenticator(string clientId, string clientSecret, string scope, Uri authorizeUrl, Uri redirectUrl, Uri accessTokenUrl, GetUsernameAsyncFunc getUsernameAsync = null, bool isUsingNativeUI = false)
        {
            this.clientId = clientId;
            this.clientSecret = clientSecret;
            this.scope = scope;
            this.accessTokenUrl = accessTokenUrl;
        }

        public event EventHandler<AuthenticatorCompletedEventArgs> Completed;

        public event EventHandler<AuthenticatorErrorEventArgs> Error;

        /// <summary>
        /// This does nothing here. In Xamarin.Auth it takes the redirect URL and completes the
        /// authorization from it.
        /// </summary>
        public void OnPageLoading(Uri url)
        {
        }

        internal async Task RequestTokenAsync()
        {
            await Task.Yield();
            var form = new Dictionary<string, string>
            {
                ["grant_type"] = "client_credentials",
                ["client_id"] = this.clientId ?? string.Empty,
                ["client_secret"] = this.clientSecret ?? string.Empty,
            };
            if (!string.IsNullOrEmpty(this.scope))
            {
                form["scope"] = this.scope;
            }

            var properties = new Dictionary<string, string>();
            try
            {
                using (var response = await Client.PostAsync(this.accessTokenUrl, new FormUrlEncodedContent(form)))
                {
                    response.EnsureSuccessStatusCode();
                    var answer = JObject.Parse(await response.Content.ReadAsStringAsync());
                    foreach (var field in answer.Properties())
                    {
                        if (field.Value.Type == JTokenType.String)
                        {
                            properties[field.Name] = (string)field.Value;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure raises only Error here. Xamarin.Auth also raises Completed, with an
                // unauthenticated account, when the user cancels.
                this.Error?.Invoke(this, new AuthenticatorErrorEventArgs(e.Message, e));
                return;
            }

            this.Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(new Account(properties)));
        }
    }
}
