// Stands in for Xam.Plugins.Settings: keeps the settings as key=value lines in one file, read at first use and written on each change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    internal class FileSettings : ISettings
    {
        private readonly object sync = new object();

        private readonly string path;

        private Dictionary<string, string> values;

        public FileSettings(string path)
        {
            this.path = path;
        }

        public Guid GetValueOrDefault(string key, Guid defaultValue)
        {
            var text = this.Read(key);
            return text != null && Guid.TryParse(text, out var value) ? value : defaultValue;
        }

        public string GetValueOrDefault(string key, string defaultValue)
        {
            return this.Read(key) ?? defaultValue;
        }

        public int GetValueOrDefault(string key, int defaultValue)
        {
            var text = this.Read(key);
            return text != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;
        }

        public bool GetValueOrDefault(string key, bool defaultValue)
        {
            var text = this.Read(key);
            return text != null && bool.TryParse(text, out var value) ? value : defaultValue;
        }

        public bool AddOrUpdateValue(string key, Guid value)
        {
            return this.Write(key, value.ToString());
        }

        public bool AddOrUpdateValue(string key, string value)
        {
            return this.Write(key, value);
        }

        public bool AddOrUpdateValue(string key, int value)
        {
            return this.Write(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public bool AddOrUpdateValue(string key, bool value)
        {
            return this.Write(key, value ? "True" : "False");
        }

        private string Read(string key)
        {
            lock (this.sync)
            {
                this.Load();
                return this.values.TryGetValue(key, out var value) ? value : null;
            }
        }

        private bool Write(string key, string value)
        {
            lock (this.sync)
            {
                this.Load();
                if (value == null)
                {
                    this.values.Remove(key);
                }
                else
                {
                    this.values[key] = value;
                }

                var folder = Path.GetDirectoryName(Path.GetFullPath(this.path));
                Directory.CreateDirectory(folder);
                var lines = this.values.Select(pair => pair.Key + "=" + pair.Value);
                // Each change rewrites the whole file, creating its folder first.
                File.WriteAllLines(this.path, lines);
                return true;
            }
        }

        /// <summary>
        /// The file is read only on first use per instance, so later outside edits go unseen; the
        /// library queries platform preferences on every call.
        /// </summary>
        private void Load()
        {
            if (this.values != null)
            {
                return;
            }

            this.values = new Dictionary<string, string>();
            if (!File.Exists(this.path))
            {
                return;
            }

            foreach (var line in File.ReadAllLines(this.path))
            {
                var split = line.IndexOf('=');
                // Lines with no '=', or starting with one, are skipped; keys are trimmed and
                // values kept as written.
                if (split > 0)
                {
                    this.values[line.Substring(0, split).Trim()] = line.Substring(split + 1);
                }
            }
        }
    }
}
