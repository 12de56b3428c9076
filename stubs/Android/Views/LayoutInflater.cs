// Stand-in for Android.Views.LayoutInflater: builds views from the embedded Resources/layout/<name>.axml.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Host;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace Android = "http://schemas.android.com/apk/res/android";
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public static LayoutInflater FromContext(Context context) => From(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var entry = ResourceTable.Need(resource);
            var view = Create(ResourceTable.Xml(entry.Assembly, ".layout." + entry.Name + ".axml").Root, entry.Assembly, root, attachToRoot);
            return attachToRoot && root != null ? root : view;
        }

        View Create(XElement element, Assembly assembly, ViewGroup parent, bool attach)
        {
            string A(string name) => (string)element.Attribute(Android + name);

            var type = ViewType(element.Name.LocalName);
            var ctor = type.GetConstructors().OrderBy(c => c.GetParameters().Length)
                .First(c => c.GetParameters().Length >= 2 && c.GetParameters()[1].ParameterType == typeof(IAttributeSet));
            // Views get a null attribute set, and only id, text, hint, visibility, numColumns,
            // orientation and the layout sizes are read below, whereas Android hands every XML
            // attribute to the view's constructor.
            var view = (View)ctor.Invoke(ctor.GetParameters().Select((p, i) => i == 0 ? Context : i == 1 ? null : p.DefaultValue).ToArray());

            if (A("id") is string id)
            {
                view.Id = ResourceTable.Id(assembly, id.Substring(id.IndexOf('/') + 1));
            }
            if (view is TextView textView)
            {
                textView.Text = A("text");
                textView.Hint = A("hint");
            }
            // Only "gone" hides the view here, so "invisible" ends up Visible; Android hides an
            // invisible view but keeps its space.
            view.Visibility = A("visibility") == "gone" ? ViewStates.Gone : ViewStates.Visible;
            if (view is GridView gridView && int.TryParse(A("numColumns"), out var columns))
            {
                gridView.NumColumns = columns;
            }
            if (view is LinearLayout linearLayout)
            {
                linearLayout.Orientation = A("orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
            }

            int width = Size(assembly, A("layout_width")), height = Size(assembly, A("layout_height"));
            view.LayoutParameters = parent?.GenerateLayoutParams(width, height) ?? new ViewGroup.MarginLayoutParams(width, height);
            if (view is ViewGroup group)
            {
                foreach (var child in element.Elements())
                {
                    Create(child, assembly, group, true);
                }
            }
            if (attach && parent != null)
            {
                parent.AddView(view, view.LayoutParameters);
            }
            return view;
        }

        static int Size(Assembly assembly, string value)
        {
            return value == "match_parent" ? -1 : value == "wrap_content" ? -2 : (int)ResourceTable.Dimension(value);
        }

        static Type ViewType(string name)
        {
            lock (types)
            {
                if (!types.TryGetValue(name, out var type))
                {
                    var own = typeof(View).Assembly;
                    type = name.Contains('.')
                        ? AppDomain.CurrentDomain.GetAssemblies()
                            .Where(a => a == own || a.GetReferencedAssemblies().Any(n => n.Name == own.GetName().Name))
                            .Select(a => a.GetTypes().FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase)))
                            .FirstOrDefault(t => t != null)
                        : own.GetType("Android.Widget." + name) ?? own.GetType("Android.Views." + name);
                    types[name] = type ?? throw new InvalidOperationException("No view class " + name);
                }
                return type;
            }
        }
    }
}
