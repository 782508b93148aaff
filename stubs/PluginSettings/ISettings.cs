// Stands in for Xam.Plugins.Settings: the key/value store the app keeps its settings in.
using System;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Lacks the plugin's other value types and Remove.
    /// </summary>
    public interface ISettings
    {
        Guid GetValueOrDefault(string key, Guid defaultValue);

        string GetValueOrDefault(string key, string defaultValue);

        int GetValueOrDefault(string key, int defaultValue);

        bool GetValueOrDefault(string key, bool defaultValue);

        bool AddOrUpdateValue(string key, Guid value);

        bool AddOrUpdateValue(string key, string value);

        bool AddOrUpdateValue(string key, int value);

        bool AddOrUpdateValue(string key, bool value);
    }
}
