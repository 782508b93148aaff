// Stands in for Xam.Plugins.Settings: the one settings store, a file of key=value lines.
using System;
using System.IO;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        private static readonly Lazy<ISettings> current = new Lazy<ISettings>(() => new FileSettings(SettingsPath()));

        public static ISettings Current => current.Value;

        /// <summary>
        /// ELSANIX_SETTINGS comes first, then a file in application data; the library uses platform
        /// preferences instead.
        /// </summary>
        private static string SettingsPath()
        {
            var path = Environment.GetEnvironmentVariable("ELSANIX_SETTINGS");
            if (!string.IsNullOrEmpty(path))
            {
                return path;
            }

            var folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create);
            return Path.Combine(folder, "ElsaNixLife", "settings.txt");
        }
    }
}
