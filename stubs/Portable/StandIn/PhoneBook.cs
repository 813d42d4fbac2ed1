// Stand-in device plumbing: the stand-in phone's address book (contacts.json in the storage folder).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace StandIn
{
    public class PhoneBookEntry
    {
        public string Id, FirstName, LastName, DisplayName;
        public List<string> Phones;
        public List<string> Groups;
    }

    public static class PhoneBook
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        // The contacts file; when missing, a small default list is written there first.
        public static List<PhoneBookEntry> Load()
        {
            var path = Path.Combine(DeviceStorage.Folder, "contacts.json");
            if (!File.Exists(path))
                File.WriteAllText(path, JsonSerializer.Serialize(Defaults(), Options));
            return JsonSerializer.Deserialize<List<PhoneBookEntry>>(File.ReadAllText(path), Options) ?? new List<PhoneBookEntry>();
        }

        static List<PhoneBookEntry> Defaults()
        {
            PhoneBookEntry E(string id, string first, string last, string group, params string[] phones) => new PhoneBookEntry
            {
                Id = id, FirstName = first, LastName = last, DisplayName = first + " " + last,
                Phones = new List<string>(phones), Groups = new List<string> { group }
            };
            return new List<PhoneBookEntry>
            {
                E("1", "Alice", "Brown", "Friends", "+1 555-0101"),
                E("2", "Bob", "Carter", "Friends", "+1 555-0102", "+1 555-0112"),
                E("3", "Chloe", "Diaz", "Family", "+1 555-0103"),
                E("4", "Dan", "Evans", "Classmates", "+1 555-0104"),
                E("5", "Erin", "Fox", "Classmates", "+1 555-0105"),
            };
        }
    }
}
