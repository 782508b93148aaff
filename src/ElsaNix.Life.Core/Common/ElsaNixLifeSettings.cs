/*
 * Persists app settings through the Plugin.Settings store. Simple values are stored under their
 * property names directly, while object values go through the private GetValueOrDefault and
 * AddOrUpdateValue helpers as JSON strings. Every getter reads the store anew, and an absent key
 * yields the default without writing it. Object getters deserialize a new instance on each read,
 * so changing a returned object has no effect until it is assigned back, as AuthenticationService
 * does with OAuthSettings.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace ElsaNix.Life.Core.Common
{
    public class ElsaNixLifeSettings : IElsaNixLifeSettings
    {
        private ISettings appSettings = CrossSettings.Current;

        /// <summary>
        /// Fallback used only while no BaseApiAddress has been stored.
        /// </summary>
        private string defaultApiAddress = "https://api.example/api/v1";

        /// <summary>
        /// Fallback while no IntervalsPerPackage value has been stored.
        /// </summary>
        private int defaultIntervalsPerPackage = 30000;

        public Guid HrDeviceUuid
        {
            // Guid.Empty stands for "no device stored".
            get => this.appSettings.GetValueOrDefault(nameof(this.HrDeviceUuid), Guid.Empty);
            set => this.appSettings.AddOrUpdateValue(nameof(this.HrDeviceUuid), value);
        }

        public string HrDeviceName
        {
            get => this.appSettings.GetValueOrDefault(nameof(this.HrDeviceName), string.Empty);
            set => this.appSettings.AddOrUpdateValue(nameof(this.HrDeviceName), value);
        }

        public int IntervalsPerPackage
        {
            get => this.appSettings.GetValueOrDefault(nameof(this.IntervalsPerPackage), this.defaultIntervalsPerPackage);
            set => this.appSettings.AddOrUpdateValue(nameof(this.IntervalsPerPackage), value);
        }

        public string BaseApiAddress
        {
            get => this.appSettings.GetValueOrDefault(nameof(this.BaseApiAddress), this.defaultApiAddress);
            set => this.appSettings.AddOrUpdateValue(nameof(this.BaseApiAddress), value);
        }

        public string ConnectionString
        {
            // Default is database.db3 in the MyDocuments folder; it is computed on every read
            // until a value is stored.
            get => this.appSettings.GetValueOrDefault(nameof(this.ConnectionString), GetDatabasePath());
            set => this.appSettings.AddOrUpdateValue(nameof(this.ConnectionString), value);
        }

        public int SyncTimeDeley
        {
            // Fallback of 10000 while no value has been stored.
            get => this.appSettings.GetValueOrDefault(nameof(this.SyncTimeDeley), 10000);
            set => this.appSettings.AddOrUpdateValue(nameof(this.SyncTimeDeley), value);
        }

        public bool IsWorking
        {
            get => this.appSettings.GetValueOrDefault(nameof(this.IsWorking), false);
            set => this.appSettings.AddOrUpdateValue(nameof(this.IsWorking), value);
        }

        public int DatabaseVersion
        {
            get => this.appSettings.GetValueOrDefault(nameof(this.DatabaseVersion), 0);
            set => this.appSettings.AddOrUpdateValue(nameof(this.DatabaseVersion), value);
        }

        private static string GetDatabasePath()
        {
            var docs = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            return Path.Combine(docs, "database.db3");
        }

        public OAuthSettings OAuthSettings
        {
            // While nothing is stored, each read builds and returns the default OAuth settings,
            // including the native UI flag, so changes to a returned object are lost unless it is
            // written back.
            get => this.GetValueOrDefault(nameof(this.OAuthSettings), this.DefaultOAuthSettings());
            set => this.AddOrUpdateValue(nameof(this.OAuthSettings), value);
        }

        public OAuth2Token OAuth2Token
        {
            // A null default serializes to the JSON text "null", which deserializes back to null,
            // so an absent token reads as null.
            get => this.GetValueOrDefault(nameof(this.OAuth2Token), (OAuth2Token)null);
            set => this.AddOrUpdateValue(nameof(this.OAuth2Token), value);
        }

        public UserInformation UserInformation
        {
            get => this.GetValueOrDefault(nameof(this.UserInformation), (UserInformation)null);
            set => this.AddOrUpdateValue(nameof(this.UserInformation), value);
        }

        public LocationSettings LocationSettings
        {
            get => this.GetValueOrDefault(nameof(this.LocationSettings), this.DefaultLocationSettings());
            set => this.AddOrUpdateValue(nameof(this.LocationSettings), value);
        }

        /// <summary>
        /// Derived, not stored: it is the profile email and is null when no profile exists, which
        /// makes ElsaNixLifeSaver skip saving.
        /// </summary>
        public string UserId => this.UserInformation?.Email;

        private LocationSettings DefaultLocationSettings()
        {
            // Used only when no LocationSettings value has been stored.
            return new LocationSettings
            {
                MinimumTimeInMilliseconds = 60000,
                DeferralTimeInMilliseconds = 60000,
                DeferLocationUpdates = false,
                DeferralDistanceMeters = 100,
                IncludeHeading = false,
                MinimumDistance = 100,
                AllowBackgroundUpdates = true,
                PauseLocationUpdatesAutomatically = false,
                ActivityType = Plugin.Geolocator.Abstractions.ActivityType.Fitness,
                ListenForSignificantChanges = false,
            };
        }

        private OAuthSettings DefaultOAuthSettings()
        {
            // Default used only until an OAuthSettings value is stored; the scope argument is
            // null.
            var ssoDomain = "https://accounts.example";
            return new OAuthSettings(
                "YOUR_CLIENT_ID",
                "YOUR_CLIENT_SECRET",
                null,
                "https://auth.example/oauth2/authorize",
                $"{ssoDomain}/oauth2/access_token",
                "com.elsanix.life:/oauth2redirect",
                true);
        }

        private T GetValueOrDefault<T>(string key, T defaultValue)
        {
            // The default is serialized so the store's fallback is JSON too, and one deserialize
            // path covers both cases; the default is serialized even when the key exists.
            var defaultValueJson = JsonConvert.SerializeObject(defaultValue);
            return JsonConvert.DeserializeObject<T>(this.appSettings.GetValueOrDefault(key, defaultValueJson));
        }

        private void AddOrUpdateValue<T>(string key, T newValue)
        {
            // Assigning null stores the JSON text "null", which later reads back as null.
            var newValueJson = JsonConvert.SerializeObject(newValue);
            this.appSettings.AddOrUpdateValue(key, newValueJson);
        }
    }
}
