// Not an Android type: reads the app's resource files, as Android's LayoutInflater, MenuInflater and Resources do.
// A layout element names its view: a short name from Android.Widget, Android.Views or the support widgets, or a full
// class name from the app or the assemblies it references (case-insensitive); the view is made through its
// (Context, IAttributeSet) constructor, android:id ("@+id/x") becomes Resource.Id.x, and the parent's layout
// parameters are read from the element. Resource ids (Resource.Layout, .Menu, .String, .Drawable, .Mipmap) are found
// by reflection on the app; the files are in the resources folder (layout/, menu/, values/, drawable/).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android
{
    internal class LayoutReader
    {
        static readonly XNamespace AndroidNamespace = LayoutAttributes.AndroidNamespace;
        static readonly string[] ShortNamespaces =
        {
            "Android.Widget", "Android.Views", "Android.Support.Design.Widget", "Android.Support.V7.Widget",
            "Android.Support.V4.Widget", "Android.Support.V4.View"
        };

        readonly Context context;
        readonly Assembly app;
        readonly IDictionary<string, int> ids;
        readonly Dictionary<string, Dictionary<int, string>> names = new Dictionary<string, Dictionary<int, string>>();
        Dictionary<string, string> strings;
        readonly string resources;
        // The <shape> drawables read, by name; the views that show one share its state.
        readonly Dictionary<string, GradientDrawable> shapes = new Dictionary<string, GradientDrawable>();

        // resources: the folder that holds layout/, menu/, values/ and drawable/.
        internal LayoutReader(Context context, Assembly app, IDictionary<string, int> ids, string resources)
        {
            this.context = context;
            this.resources = resources;
            this.app = app;
            this.ids = ids;
            foreach (Type type in app.GetTypes().Where(type => type.DeclaringType != null && type.DeclaringType.Name == "Resource"))
            {
                if (!names.ContainsKey(type.Name))
                    names[type.Name] = new Dictionary<int, string>();
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(field => field.FieldType == typeof(int)))
                    names[type.Name][(int)field.GetValue(null)] = field.Name;
            }
            DeviceViews.Of(context).Layouts = this;
        }

        internal View Read(string path)
        {
            return Build(XDocument.Load(path).Root, context, null);
        }

        // The views of the layout with that Resource.Layout id, made with the context.
        internal View Read(int layoutId, Context viewContext)
        {
            return Build(XDocument.Load(LayoutPath(Name("Layout", layoutId))).Root, viewContext, null);
        }

        // layout/NAME.axml, or .xml.
        string LayoutPath(string name)
        {
            string path = System.IO.Path.Combine(resources, "layout", name + ".axml");
            return File.Exists(path) ? path : System.IO.Path.ChangeExtension(path, ".xml");
        }

        // The items of the menu with that Resource.Menu id are added to the menu.
        internal void ReadMenu(int menuId, IMenu menu)
        {
            ReadMenu(Name("Menu", menuId), menu);
        }

        internal void ReadMenu(string name, IMenu menu)
        {
            XElement root = XDocument.Load(System.IO.Path.Combine(resources, "menu", name + ".xml")).Root;
            AddItems(root, menu, 0);
        }

        void AddItems(XElement parent, IMenu menu, int groupId)
        {
            foreach (XElement element in parent.Elements())
            {
                LayoutAttributes attributes = new LayoutAttributes(element, this);
                if (element.Name.LocalName == "group")
                {
                    AddItems(element, menu, IdOf(attributes, 0));
                    continue;
                }
                if (element.Name.LocalName != "item")
                    continue;
                menu.Add(groupId, IdOf(attributes, 0), 0, attributes.GetText("title") ?? "");
                // A submenu's items follow their item.
                foreach (XElement submenu in element.Elements().Where(child => child.Name.LocalName == "menu"))
                    AddItems(submenu, menu, groupId);
            }
        }

        // The app's string with that name (values/*.xml); null when there is none.
        internal string GetString(string name)
        {
            if (strings == null)
                ReadValues();
            string value;
            return strings.TryGetValue(name, out value) ? value : null;
        }

        void ReadValues()
        {
            strings = new Dictionary<string, string>();
            string folder = System.IO.Path.Combine(resources, "values");
            if (!Directory.Exists(folder))
                return;
            foreach (string file in Directory.GetFiles(folder, "*.xml").OrderBy(file => file, StringComparer.Ordinal))
            {
                foreach (XElement element in XDocument.Load(file).Root.Elements())
                {
                    XAttribute name = element.Attribute("name");
                    if (name == null)
                        continue;
                    if (element.Name.LocalName == "string")
                        strings[name.Value] = element.Value.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n");
                }
            }
        }

        // A background: "#RRGGBB", or "@drawable/x" (a <shape> file is a GradientDrawable with its solid colour).
        internal Drawable GetDrawable(string reference)
        {
            if (reference.StartsWith("#"))
                return new ColorDrawable(Color.ParseColor(reference));
            if (reference.StartsWith("@drawable/"))
                return ReadDrawable(reference.Substring("@drawable/".Length));
            return new Drawable();
        }

        Drawable ReadDrawable(string name)
        {
            GradientDrawable shape;
            if (shapes.TryGetValue(name, out shape))
                return shape.Share();
            string path = System.IO.Path.Combine(resources, "drawable", name + ".xml");
            if (!File.Exists(path))
                return new Drawable();
            XElement root = XDocument.Load(path).Root;
            if (root.Name.LocalName != "shape")
                return new Drawable();
            GradientDrawable drawable = new GradientDrawable();
            XElement solid = root.Elements().FirstOrDefault(element => element.Name.LocalName == "solid");
            string color = solid == null ? null : new LayoutAttributes(solid, this).Raw("color");
            if (color != null)
                drawable.SetColor(Color.ParseColor(color));
            shapes[name] = drawable;
            return drawable.Share();
        }

        // The name of a resource id of a kind (Layout, Menu, String, Drawable, Mipmap, Id); null when there is none.
        internal string NameOf(string kind, int id)
        {
            Dictionary<int, string> byId;
            string name;
            return names.TryGetValue(kind, out byId) && byId.TryGetValue(id, out name) ? name : null;
        }

        string Name(string kind, int id)
        {
            string name = NameOf(kind, id);
            if (name == null)
                throw new Content.Res.Resources.NotFoundException("Resource." + kind + " has no id " + id);
            return name;
        }

        View Build(XElement element, Context viewContext, ViewGroup parent)
        {
            string name = element.Name.LocalName;
            LayoutAttributes attributes = new LayoutAttributes(element, this);
            View view;
            if (name == "fragment")
            {
                view = HostedFragments.Inflate(viewContext, attributes.Raw("name"), IdOf(attributes, -1), attributes.Raw("tag"), parent);
            }
            else
            {
                Type type = FindType(name);
                ConstructorInfo constructor = type == null ? null : type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
                if (constructor == null)
                    throw new InvalidOperationException("No view class with a (Context, IAttributeSet) constructor: " + name);
                try
                {
                    view = (View)constructor.Invoke(new object[] { viewContext, attributes });
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    throw;
                }
                foreach (XElement child in element.Elements())
                    ((ViewGroup)view).AddView(Build(child, viewContext, (ViewGroup)view));
            }

            view.Id = IdOf(attributes, view.Id);
            view.LayoutParameters = parent != null ? parent.GenerateLayoutParams(attributes) : new ViewGroup.LayoutParams(viewContext, attributes);
            return view;
        }

        // android:id "@+id/x" (or "@id/x") is Resource.Id.x.
        int IdOf(LayoutAttributes attributes, int defaultId)
        {
            string id = attributes.Raw("id");
            if (id == null)
                return defaultId;
            string name = id.Substring(id.IndexOf('/') + 1);
            if (!ids.ContainsKey(name))
                throw new InvalidOperationException("Resource.Id has no " + name);
            return ids[name];
        }

        Type FindType(string name)
        {
            Assembly android = typeof(View).Assembly;
            if (!name.Contains("."))
                return ShortNamespaces.Select(space => android.GetType(space + "." + name, false, true)).FirstOrDefault(type => type != null);

            IEnumerable<Assembly> assemblies = new[] { android, app }.Concat(app.GetReferencedAssemblies().Select(Assembly.Load));
            return assemblies.Select(assembly => assembly.GetType(name, false, true)).FirstOrDefault(type => type != null);
        }
    }
}
