// Stand-in for Plugin.Settings: CrossSettings.Current, kept in settings.json in the stand-in device's storage folder.
using System;
using System.Globalization;
using Plugin.Settings.Abstractions;
using StandIn;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        int GetValueOrDefault(string key, int defaultValue);
        DateTime GetValueOrDefault(string key, DateTime defaultValue);
        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, bool value);
        bool AddOrUpdateValue(string key, int value);
        bool AddOrUpdateValue(string key, DateTime value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new SettingsImplementation();
    }

    public class SettingsImplementation : ISettings
    {
        /// <summary>
        /// Every value lives as a string in one JSON file read from disk on each call, where the
        /// plugin on Android uses the platform's shared preferences.
        /// </summary>
        const string File = "settings.json";
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        static string Text(string key) => KeyValueFile.Get(File, key, null);

        public string GetValueOrDefault(string key, string defaultValue) => KeyValueFile.Get(File, key, defaultValue);

        public bool GetValueOrDefault(string key, bool defaultValue) => bool.TryParse(Text(key), out var v) ? v : defaultValue;

        public int GetValueOrDefault(string key, int defaultValue) => int.TryParse(Text(key), NumberStyles.Integer, Invariant, out var v) ? v : defaultValue;

        public DateTime GetValueOrDefault(string key, DateTime defaultValue)
            => DateTime.TryParse(Text(key), Invariant, DateTimeStyles.RoundtripKind, out var v) ? v : defaultValue;

        public bool AddOrUpdateValue(string key, string value) => KeyValueFile.Set(File, key, value);
        public bool AddOrUpdateValue(string key, bool value) => KeyValueFile.Set(File, key, value.ToString(Invariant));
        public bool AddOrUpdateValue(string key, int value) => KeyValueFile.Set(File, key, value.ToString(Invariant));
        public bool AddOrUpdateValue(string key, DateTime value) => KeyValueFile.Set(File, key, value.ToString("o", Invariant));
    }
}
