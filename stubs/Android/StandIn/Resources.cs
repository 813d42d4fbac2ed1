// Stand-in for the Android resource system: reads the app's generated Resource class (by reflection) and
// its Resources/ folder copied to the output (layouts, drawables, values/strings.xml, values/colors.xml).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace StandIn.Droid
{
    public static class AppResources
    {
        static readonly object gate = new object();
        static Dictionary<int, string> names;          // id -> "kind/name"
        static Dictionary<string, int> ids;            // "kind/name" -> id
        static Dictionary<string, string> values;      // "string/x", "color/y" -> text

        // The folder the app's Resources/ were copied to.
        public static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        // The app's generated Resource class (a class named Resource with nested Layout and Id), or null.
        public static Type ResourceClass { get; private set; }

        static void Load()
        {
            lock (gate)
            {
                if (names != null)
                    return;
                var n = new Dictionary<int, string>();
                var i = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                i["id/home"] = Android.Resource.Id.Home;
                n[Android.Resource.Id.Home] = "id/home";
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (asm.IsDynamic || asm == typeof(AppResources).Assembly)
                        continue;
                    Type[] types;
                    try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    var res = types.FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null && t.GetNestedType("Id") != null);
                    if (res == null)
                        continue;
                    ResourceClass = res;
                    foreach (var kind in res.GetNestedTypes())
                        foreach (var f in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                        {
                            var key = kind.Name.ToLowerInvariant() + "/" + f.Name;
                            var v = (int)f.GetValue(null);
                            i[key] = v;
                            n[v] = key;
                        }
                    break;
                }
                if (ResourceClass == null)
                    return;
                values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                var dir = Path.Combine(Folder, "values");
                if (Directory.Exists(dir))
                    foreach (var file in Directory.GetFiles(dir, "*.xml"))
                        foreach (var e in XDocument.Load(file).Root.Elements())
                            if (e.Attribute("name") != null)
                                values[e.Name.LocalName + "/" + e.Attribute("name").Value] = e.Value;
                ids = i;
                names = n;
            }
        }

        // The id of a resource, e.g. IdOf("id", "btnDone"); 0 when unknown.
        public static int IdOf(string kind, string name)
        {
            Load();
            return ids != null && ids.TryGetValue(kind + "/" + name, out var id) ? id : 0;
        }

        // "kind/name" of a resource id, e.g. "drawable/store_pin"; null when unknown.
        public static string NameOf(int id)
        {
            Load();
            return names != null && names.TryGetValue(id, out var name) ? name : null;
        }

        // The short name of a view id ("btnDone"), or null.
        public static string IdName(int id)
        {
            var n = NameOf(id);
            return n != null && n.StartsWith("id/") ? n.Substring(3) : null;
        }

        // The file of a layout or drawable resource (layout/x.xml, drawable/x.png, ...), searching every qualifier folder.
        public static string FileOf(int id)
        {
            var n = NameOf(id);
            if (n == null || !Directory.Exists(Folder))
                return null;
            var kind = n.Substring(0, n.IndexOf('/'));
            var name = n.Substring(n.IndexOf('/') + 1);
            foreach (var dir in Directory.GetDirectories(Folder).Where(d => Path.GetFileName(d).Split('-')[0] == kind || (kind == "drawable" && Path.GetFileName(d).StartsWith("mipmap"))).OrderBy(d => d.Length))
                foreach (var f in Directory.GetFiles(dir))
                {
                    var fn = Path.GetFileName(f);
                    if (string.Equals(fn.Split('.')[0], name, StringComparison.OrdinalIgnoreCase))
                        return f;
                }
            return null;
        }

        // A value from values/*.xml ("string", "color"), following @kind/name references.
        public static string Value(string kind, string name)
        {
            Load();
            if (values == null || !values.TryGetValue(kind + "/" + name, out var v))
                return null;
            return v.StartsWith("@") ? Resolve(v) : v;
        }

        public static string StringOf(int id)
        {
            var n = NameOf(id);
            if (n == null || !n.StartsWith("string/"))
                throw new Android.Content.Res.Resources.NotFoundException("String resource ID #0x" + id.ToString("x"));
            return Value("string", n.Substring(7)) ?? "";
        }

        public static int ColorOf(int id)
        {
            var n = NameOf(id);
            var v = n != null && n.StartsWith("color/") ? Value("color", n.Substring(6)) : null;
            if (v == null)
                throw new Android.Content.Res.Resources.NotFoundException("Color resource ID #0x" + id.ToString("x"));
            return Android.Graphics.Color.ParseColor(v.Trim());
        }

        // Resolves "@string/x", "@color/y", "@android:string/z" to its text; other text is returned as it is.
        public static string Resolve(string text)
        {
            if (text == null || !text.StartsWith("@") || text.StartsWith("@+") || !text.Contains("/"))
                return text;
            var kind = text.Substring(1, text.IndexOf('/') - 1);
            var name = text.Substring(text.IndexOf('/') + 1);
            if (kind == "string" || kind == "color")
                return Value(kind, name) ?? text;
            return text;
        }

        // The resource id a layout attribute names ("@+id/x", "@id/x", "@layout/y", "@drawable/z", "@android:id/home").
        public static int Ref(string text)
        {
            if (string.IsNullOrEmpty(text) || !text.StartsWith("@") || !text.Contains("/"))
                return 0;
            var kind = text.Substring(1, text.IndexOf('/') - 1).TrimStart('+');
            if (kind.StartsWith("android:"))
                kind = kind.Substring(8);
            var name = text.Substring(text.IndexOf('/') + 1);
            var id = IdOf(kind, name);
            if (id == 0 && kind == "id")
            {
                // An id the generator did not see (e.g. a framework id): give it a stable number of its own.
                lock (gate)
                {
                    Load();
                    if (ids == null)
                        return 0;
                    id = 0x01020000 + ids.Count;
                    ids["id/" + name] = id;
                    names[id] = "id/" + name;
                }
            }
            return id;
        }

        // The app's manifest copied to the output (its root element), or null.
        public static XElement Manifest
        {
            get
            {
                var manifest = Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml");
                return File.Exists(manifest) ? XDocument.Load(manifest).Root : null;
            }
        }

        // The app's package name, from the manifest (else the Resource class's namespace).
        public static string PackageName
        {
            get
            {
                var p = Manifest?.Attribute("package")?.Value;
                if (!string.IsNullOrEmpty(p))
                    return p;
                Load();
                return ResourceClass?.Namespace?.ToLowerInvariant() ?? "app";
            }
        }
    }
}
