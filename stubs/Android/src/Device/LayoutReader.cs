// Not an Android type: builds the views of a layout file, as Android's LayoutInflater does. An element names its
// view: a short name from Android.Widget or Android.Views, or a full class name from the app or the assemblies it
// references (case-insensitive); the view is made through its (Context, IAttributeSet) constructor and android:id
// ("@+id/x") becomes Resource.Id.x.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android
{
    internal class LayoutReader
    {
        static readonly XNamespace AndroidNamespace = "http://schemas.android.com/apk/res/android";

        readonly Context context;
        readonly Assembly app;
        readonly IDictionary<string, int> ids;

        internal LayoutReader(Context context, Assembly app, IDictionary<string, int> ids)
        {
            this.context = context;
            this.app = app;
            this.ids = ids;
        }

        internal View Read(string path)
        {
            return Build(XDocument.Load(path).Root);
        }

        View Build(XElement element)
        {
            Type type = FindType(element.Name.LocalName);
            ConstructorInfo constructor = type == null ? null : type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            if (constructor == null)
                throw new InvalidOperationException("No view class with a (Context, IAttributeSet) constructor: " + element.Name.LocalName);
            View view = (View)constructor.Invoke(new object[] { context, new LayoutAttributes(element) });

            XAttribute id = element.Attribute(AndroidNamespace + "id");
            if (id != null)
            {
                string name = id.Value.Substring(id.Value.IndexOf('/') + 1);
                if (!ids.ContainsKey(name))
                    throw new InvalidOperationException("Resource.Id has no " + name);
                view.Id = ids[name];
            }

            foreach (XElement child in element.Elements())
                ((ViewGroup)view).AddView(Build(child));
            return view;
        }

        Type FindType(string name)
        {
            Assembly android = typeof(View).Assembly;
            if (!name.Contains("."))
                return android.GetType("Android.Widget." + name, false, true) ?? android.GetType("Android.Views." + name, false, true);

            IEnumerable<Assembly> assemblies = new[] { android, app }.Concat(app.GetReferencedAssemblies().Select(Assembly.Load));
            return assemblies.Select(assembly => assembly.GetType(name, false, true)).FirstOrDefault(type => type != null);
        }
    }
}
