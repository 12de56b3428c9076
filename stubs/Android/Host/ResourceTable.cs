// Stand-in host part: finds resource ids in each assembly's Resource class and reads its embedded resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Host
{
    internal static class ResourceTable
    {
        internal class Entry
        {
            public Assembly Assembly;
            public string Name;
        }

        static readonly Dictionary<int, Entry> entries = new Dictionary<int, Entry>();
        static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();
        static readonly Dictionary<string, Dictionary<string, string>> values = new Dictionary<string, Dictionary<string, string>>();

        static void Add(Assembly assembly, Type resource)
        {
            foreach (var kind in resource?.GetNestedTypes() ?? Type.EmptyTypes)
            {
                foreach (var field in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    entries[(int)field.GetValue(null)] = new Entry { Assembly = assembly, Name = field.Name };
                }
            }
        }

        internal static Entry Find(int id)
        {
            lock (entries)
            {
                if (!entries.ContainsKey(id))
                {
                    if (scanned.Add(typeof(ResourceTable).Assembly))
                    {
                        Add(typeof(ResourceTable).Assembly, typeof(Android.Resource));
                    }
                    foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && scanned.Add(a)))
                    {
                        Add(assembly, assembly.GetType(assembly.GetName().Name + ".Resource"));
                    }
                }
                return entries.TryGetValue(id, out var entry) ? entry : null;
            }
        }

        internal static Entry Need(int id) => Find(id) ?? throw new InvalidOperationException($"Resource 0x{id:x} not found");

        internal static string Name(int id) => Find(id)?.Name;

        internal static int Id(Assembly assembly, string name)
        {
            var field = assembly.GetType(assembly.GetName().Name + ".Resource+Id")?.GetField(name);
            return field != null ? (int)field.GetValue(null) : throw new InvalidOperationException($"{assembly.GetName().Name}: no Resource.Id.{name}");
        }

        internal static XDocument Xml(Assembly assembly, string suffix)
        {
            var name = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
                ?? throw new InvalidOperationException($"{assembly.GetName().Name}: no embedded resource {suffix}");
            using (var stream = assembly.GetManifestResourceStream(name))
            {
                return XDocument.Load(stream);
            }
        }

        static string Value(Assembly assembly, string file, string name)
        {
            lock (values)
            {
                var key = assembly.FullName + file;
                if (!values.TryGetValue(key, out var table))
                {
                    table = values[key] = Xml(assembly, ".values." + file + ".xml").Root.Elements().ToDictionary(e => (string)e.Attribute("name"), e => e.Value.Trim());
                }
                return table.TryGetValue(name, out var value) ? value : throw new InvalidOperationException($"{assembly.GetName().Name}: no {file} value {name}");
            }
        }

        internal static int Color(int id)
        {
            var entry = Need(id);
            if (entry.Assembly == typeof(ResourceTable).Assembly)
            {
                // Ids from the framework's own Android.Resource class give colour 0 here, while
                // Android returns the colour each one defines.
                return 0;
            }
            var value = Value(entry.Assembly, "colors", entry.Name);
            var argb = Convert.ToUInt32(value.Substring(1), 16);
            return unchecked((int)(value.Length == 7 ? argb | 0xFF000000 : argb));
        }

        internal static float Dimension(int id)
        {
            var entry = Need(id);
            return Dimension(Value(entry.Assembly, "dimens", entry.Name));
        }

        internal static float Dimension(string value)
        {
            return float.Parse(value.TrimEnd('d', 'p'), CultureInfo.InvariantCulture) * Android.Content.Res.Resources.Instance.DisplayMetrics.Density;
        }
    }
}
