// Stand-in device plumbing: the stand-in phone's storage folder (no real device here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace StandIn
{
    public static class DeviceStorage
    {
        // env DEVICE_HOME, else a folder in the user's home; created on first use.
        public static string Folder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("DEVICE_HOME");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".galravex-device");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }
    }

    // A small key/value JSON file in the storage folder, read and written on each access.
    internal static class KeyValueFile
    {
        static readonly object Gate = new object();

        public static string Get(string file, string key, string defaultValue)
        {
            lock (Gate)
                return Read(file).TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static bool Has(string file, string key)
        {
            lock (Gate)
                return Read(file).ContainsKey(key);
        }

        public static bool Set(string file, string key, string value)
        {
            lock (Gate)
            {
                var all = Read(file);
                all[key] = value;
                Write(file, all);
                return true;
            }
        }

        public static bool Remove(string file, string key)
        {
            lock (Gate)
            {
                var all = Read(file);
                if (!all.Remove(key))
                    return false;
                Write(file, all);
                return true;
            }
        }

        static Dictionary<string, string> Read(string file)
        {
            var path = Path.Combine(DeviceStorage.Folder, file);
            if (!File.Exists(path))
                return new Dictionary<string, string>();
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>();
        }

        static void Write(string file, Dictionary<string, string> all)
        {
            File.WriteAllText(Path.Combine(DeviceStorage.Folder, file), JsonSerializer.Serialize(all, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
