// Not an Android type: the phone that the app runs on. It builds views from the app's layout files, shows a root
// view on its screen (1080 x 1920, density 1), hands touches to views, runs the UI queue behind
// Application.SynchronizationContext, and gives the system services. Commands, one a line:
//   screen                       each view (id name, type, text) and the texts a custom view drew, at x,y in it
//   touch ID down|move|up X Y    a touch at X,Y in the view with that Resource.Id name
//   wait MS                      lets MS milliseconds pass, running what is posted to the UI queue
//   quit
// Before and after each command the UI queue runs until it is empty and the screen is laid out (a frame).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;

namespace Android
{
    public class Device
    {
        public const int ScreenWidth = 1080;
        public const int ScreenHeight = 1920;

        readonly string resources;
        readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        readonly UiQueue queue = new UiQueue();
        readonly Screen screen = new Screen(ScreenWidth, ScreenHeight);
        readonly WindowManagerImpl windowManager = new WindowManagerImpl(new Display(ScreenHeight));
        readonly Vibrator vibrator = new Vibrator();
        readonly LayoutReader layouts;

        // The application context that views are made with.
        public Context Context { get; private set; }

        // app: the assembly whose Resource.Id names the views; resources: the folder that holds layout/.
        public Device(Assembly app, string resources)
        {
            this.resources = resources;
            Type idClass = app.GetTypes().FirstOrDefault(type => type.Name == "Id" && type.DeclaringType != null && type.DeclaringType.Name == "Resource");
            if (idClass != null)
            {
                foreach (FieldInfo field in idClass.GetFields(BindingFlags.Public | BindingFlags.Static))
                    ids[field.Name] = (int)field.GetValue(null);
            }
            Application.SynchronizationContext = queue;
            Context = new Application { Device = this };
            layouts = new LayoutReader(Context, app, ids);
        }

        // The views of layout/NAME.axml (or .xml).
        public View Inflate(string layout)
        {
            string path = System.IO.Path.Combine(resources, "layout", layout + ".axml");
            if (!File.Exists(path))
                path = System.IO.Path.ChangeExtension(path, ".xml");
            return layouts.Read(path);
        }

        // The root view of the screen; it is laid out with the next frame.
        public void Show(View root)
        {
            screen.Show(root);
        }

        public T FindViewById<T>(string id) where T : View
        {
            if (!ids.ContainsKey(id))
                throw new ArgumentException("Resource.Id has no " + id);
            return screen.Root.FindViewById<T>(ids[id]);
        }

        // A touch at x,y in the view; the event's raw place is on the screen.
        public void Touch(View view, MotionEventActions action, float x, float y)
        {
            Idle();
            int[] location = new int[2];
            view.GetLocationOnScreen(location);
            view.OnTouchEvent(new MotionEvent(action, x, y, location[0] + x, location[1] + y));
            Idle();
        }

        // Real time passes, so that the app's own threads (a long press, a timer) get their turn.
        public void Wait(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                queue.RunAll();
                Thread.Sleep(10);
            }
            Idle();
        }

        // The texts that the view and its children draw, in the view's coordinates.
        public List<DrawnText> Texts(View view)
        {
            Idle();
            Canvas canvas = new Canvas();
            view.Draw(canvas);
            return canvas.Texts;
        }

        public string Screen()
        {
            Idle();
            StringWriter output = new StringWriter();
            if (screen.Root != null)
                Print(screen.Root, "", output);
            return output.ToString();
        }

        void Print(View view, string indent, TextWriter output)
        {
            string id = ids.Where(pair => pair.Value == view.Id).Select(pair => pair.Key).FirstOrDefault() ?? "-";
            Android.Widget.TextView textView = view as Android.Widget.TextView;
            output.WriteLine(indent + id + " " + view.GetType().Name + (textView != null ? " \"" + textView.Text + "\"" : ""));

            // A custom view shows what it draws; the stand-in's own views show their state above.
            if (view.GetType().Assembly != typeof(View).Assembly)
            {
                Canvas canvas = new Canvas();
                view.DrawOwn(canvas);
                foreach (DrawnText text in canvas.Texts)
                    output.WriteLine(indent + "  " + text);
            }

            ViewGroup group = view as ViewGroup;
            for (int i = 0; group != null && i < group.ChildCount; i++)
                Print(group.GetChildAt(i), indent + "  ", output);
        }

        public string Execute(string command)
        {
            string[] words = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            switch (words[0])
            {
                case "screen":
                    return Screen();
                case "touch":
                    MotionEventActions action = (MotionEventActions)Enum.Parse(typeof(MotionEventActions), words[2], true);
                    Touch(FindViewById<View>(words[1]), action, float.Parse(words[3], CultureInfo.InvariantCulture), float.Parse(words[4], CultureInfo.InvariantCulture));
                    return "";
                case "wait":
                    Wait(int.Parse(words[1]));
                    return "";
                default:
                    return "unknown command: " + command + Environment.NewLine;
            }
        }

        // Reads one command a line until "quit" or the end; empty lines and lines starting with # are passed over.
        public void Run(TextReader input, TextWriter output)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                if (line == "quit")
                    return;
                output.Write(Execute(line));
            }
        }

        // A frame: the screen is laid out, then what is posted to the UI queue runs (as Android runs a view's posts
        // after its first layout), then the screen is laid out again.
        void Idle()
        {
            screen.Layout();
            queue.RunAll();
            screen.Layout();
        }

        internal Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case Context.WindowService:
                    return windowManager;
                case Context.VibratorService:
                    return vibrator;
                default:
                    return null;
            }
        }
    }
}
