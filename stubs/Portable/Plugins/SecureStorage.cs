// Stand-in for Plugin.SecureStorage: CrossSecureStorage.Current, kept in securestorage.json in the stand-in device's storage folder.
using Plugin.SecureStorage.Abstractions;
using StandIn;

namespace Plugin.SecureStorage.Abstractions
{
    public interface ISecureStorage
    {
        string GetValue(string key, string defaultValue = null);
        bool SetValue(string key, string value);
        bool DeleteKey(string key);
        bool HasKey(string key);
    }
}

namespace Plugin.SecureStorage
{
    public static class CrossSecureStorage
    {
        public static ISecureStorage Current { get; } = new SecureStorageImplementation();
    }

    public class SecureStorageImplementation : ISecureStorage
    {
        /// <summary>
        /// Values are kept as plain JSON text, not encrypted as the plugin's platform stores keep
        /// them.
        /// </summary>
        const string File = "securestorage.json";

        public string GetValue(string key, string defaultValue = null) => KeyValueFile.Get(File, key, defaultValue);
        public bool SetValue(string key, string value) => KeyValueFile.Set(File, key, value);
        public bool DeleteKey(string key) => KeyValueFile.Remove(File, key);
        public bool HasKey(string key) => KeyValueFile.Has(File, key);
    }
}
