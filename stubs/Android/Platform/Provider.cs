// Stand-in for Mono.Android's Android.Provider (contacts provider, telephony, media store) and
// Android.Database: contacts queries are answered from the phone book (StandIn.PhoneBook) as cursors.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.Database
{
    public interface ICursor : Android.Runtime.IJavaObject
    {
        int Count { get; }

        bool MoveToNext();

        bool MoveToFirst();

        int GetColumnIndex(string columnName);

        string GetString(int columnIndex);

        int GetInt(int columnIndex);

        void Close();
    }

    // Rows of named columns held in memory.
    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns;
        readonly List<string[]> rows = new List<string[]>();
        int position = -1;

        public MatrixCursor(string[] columnNames) { columns = columnNames; }

        public void AddRow(string[] values) => rows.Add(values);

        public int Count => rows.Count;

        public bool MoveToNext() => ++position < rows.Count;

        public bool MoveToFirst() { position = 0; return rows.Count > 0; }

        public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);

        public string GetString(int columnIndex)
        {
            // Any bad row or column throws IllegalStateException here; Android's MatrixCursor
            // throws CursorIndexOutOfBoundsException for these.
            if (position < 0 || position >= rows.Count || columnIndex < 0 || columnIndex >= columns.Length)
                throw new Java.Lang.IllegalStateException("Couldn't read row " + position + ", col " + columnIndex + " from the cursor");
            return rows[position][columnIndex];
        }

        /// <summary>
        /// Text that is not a whole number gives 0 here, while Android's MatrixCursor throws
        /// NumberFormatException for it; a null value gives 0 in both.
        /// </summary>
        public int GetInt(int columnIndex) => int.TryParse(GetString(columnIndex), out var i) ? i : 0;

        public void Close() { }
    }
}

namespace Android.Provider
{
    public static class BaseColumns
    {
        public const string Id = "_id";
        public const string Count = "_count";
    }

    public static class ContactsContract
    {
        const string Authority = "content://com.android.contacts";

        public static class GroupsColumns
        {
            public const string Title = "title";
        }

        public static class Groups
        {
            public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse(Authority + "/groups");

            public static class InterfaceConsts
            {
                public const string Id = "_id";
                public const string Title = "title";
            }
        }

        public static class Contacts
        {
            public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse(Authority + "/contacts");

            public static class InterfaceConsts
            {
                public const string Id = "_id";
                public const string DisplayName = "display_name";
            }
        }

        public static class Data
        {
            public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse(Authority + "/data");

            public static class InterfaceConsts
            {
                public const string Id = "_id";
                public const string Data1 = "data1";
                public const string Data2 = "data2";
                public const string Mimetype = "mimetype";
                public const string ContactId = "contact_id";
                public const string DisplayName = "display_name";
                public const string DisplayNamePrimary = "display_name";
            }
        }

        public static class CommonDataKinds
        {
            public static class GroupMembership
            {
                public const string ContentItemType = "vnd.android.cursor.item/group_membership";
            }

            public static class Phone
            {
                public const string ContentItemType = "vnd.android.cursor.item/phone_v2";
                public const string Number = "data1";
                public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse(Authority + "/data/phones");

                public static class InterfaceConsts
                {
                    public const string ContactId = "contact_id";
                    public const string DisplayName = "display_name";
                    public const string Number = "data1";
                }
            }
        }

        static readonly string[] dataColumns = { "_id", "contact_id", "display_name", "mimetype", "data1", "data2" };

        // The provider's tables built from the phone book: groups (by name), and data rows (phones and group memberships).
        internal static Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            var book = StandIn.PhoneBook.Load();
            var groups = book.SelectMany(e => e.Groups ?? new List<string>()).Distinct().OrderBy(g => g, StringComparer.Ordinal).ToList();
            string[] columns;
            var rows = new List<string[]>();
            var path = uri.ToString();
            if (path == Groups.ContentUri.ToString())
            {
                columns = new[] { "_id", "title" };
                rows.AddRange(groups.Select((g, i) => new[] { (i + 1).ToString(), g }));
            }
            else if (path == Data.ContentUri.ToString() || path == CommonDataKinds.Phone.ContentUri.ToString())
            {
                columns = dataColumns;
                int id = 1;
                foreach (var e in book)
                {
                    var name = e.DisplayName ?? (e.FirstName + " " + e.LastName).Trim();
                    foreach (var phone in e.Phones ?? new List<string>())
                        rows.Add(new[] { (id++).ToString(), e.Id, name, CommonDataKinds.Phone.ContentItemType, phone, "2" });
                    if (path == Data.ContentUri.ToString())
                        foreach (var g in e.Groups ?? new List<string>())
                            rows.Add(new[] { (id++).ToString(), e.Id, name, CommonDataKinds.GroupMembership.ContentItemType, (groups.IndexOf(g) + 1).ToString(), null });
                }
            }
            else if (path == Contacts.ContentUri.ToString())
            {
                columns = new[] { "_id", "display_name" };
                rows.AddRange(book.Select(e => new[] { e.Id, e.DisplayName ?? (e.FirstName + " " + e.LastName).Trim() }));
            }
            else
                throw new ArgumentException("Unknown URI " + uri);

            // selection: "col=? AND col=?" with its arguments.
            if (!string.IsNullOrEmpty(selection))
            {
                // Unlike the SQL behind the real provider, only equality terms joined by AND are
                // understood here; a term with no '=' throws IndexOutOfRangeException, and values
                // must match as exact strings.
                var terms = selection.Split(new[] { " AND ", " and " }, StringSplitOptions.None);
                var arg = 0;
                foreach (var term in terms)
                {
                    var parts = term.Split('=');
                    var col = Array.IndexOf(columns, parts[0].Trim());
                    if (col < 0)
                        throw new ArgumentException("no such column: " + parts[0].Trim());
                    var value = parts[1].Trim() == "?" ? selectionArgs[arg++] : parts[1].Trim().Trim('\'');
                    rows = rows.Where(r => r[col] == value).ToList();
                }
            }
            if (!string.IsNullOrEmpty(sortOrder))
            {
                // Only the first word of sortOrder names a column, an unknown column leaves the
                // order as it was where SQL would throw, and values sort as case-insensitive text,
                // so an _id of "10" comes before "9".
                var col = Array.IndexOf(columns, sortOrder.Split(' ')[0]);
                if (col >= 0)
                    rows = (sortOrder.EndsWith("DESC") ? rows.OrderByDescending(r => r[col], StringComparer.CurrentCultureIgnoreCase) : rows.OrderBy(r => r[col], StringComparer.CurrentCultureIgnoreCase)).ToList();
            }
            var shown = projection ?? columns;
            var cursor = new Android.Database.MatrixCursor(shown);
            foreach (var r in rows)
                cursor.AddRow(shown.Select(c => Array.IndexOf(columns, c) is var i && i >= 0 ? r[i] : null).ToArray());
            return cursor;
        }
    }

    public static class Telephony
    {
        public static class Sms
        {
            // The phone's messaging app.
            public static string GetDefaultSmsPackage(Context context) => Android.Content.PM.PackageManager.Installed[0];
        }

        public static class TextBasedSmsColumns
        {
            public const string Address = "address";
            public const string Body = "body";
        }
    }

    public static class MediaStore
    {
        public const string ExtraOutput = "output";
    }
}
