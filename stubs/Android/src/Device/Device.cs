// Not an Android type: the phone that the app runs on. It starts the app's [Application] and its launcher screen,
// keeps the activity stack, dialogs, toasts, shared preferences (a file per name in <data>/shared_prefs), alarms,
// broadcast receivers and notifications, builds views from the app's layout files, shows a screen of
// 1080 x 1920 (density 1), and runs the UI queue behind Application.SynchronizationContext. After each command the
// queue runs until the app is idle (nothing more is posted for a moment). Commands, one a line ('#' lines ignored).
// ID is a Resource.Id name, or a view's text in double quotes ("Speichern", a check box's "Mails lesen"; it may hold
// spaces): the view showing it, one that is shown first. In a row form, LIST is a list's id, N a row from 0 and CHILD
// the id or "text" of a view in that row (FormularBuilder screens repeat editText_input, toggle_setting,
// ratingBar_value in every row).
//   screen                       the top screen's title and views (list rows marked [N] with their views), an open
//                                dialog, new toasts and notifications
//   tap ID                       a click on the view ID (a view that takes no click passes it to its row or parent)
//   tap LIST N CHILD             a click on the view CHILD inside row N of the list LIST
//   long ID | long LIST N CHILD  a long press on the view
//   item LIST N                  row N (from 0) of the list LIST clicked
//   type ID TEXT                 TEXT typed into the text field ID (replacing its text), as typed to the line's end
//   type LIST N CHILD TEXT       TEXT typed into the field CHILD of row N (when LIST is a list and N a number)
//   check ID | check LIST N CHILD   the check box, switch or radio button tapped
//   rate ID V | rate LIST N CHILD V the rating bar set to V
//   menu ID | menu "TITLE"       the options menu's entry selected
//   nav ID | nav "TITLE"         the drawer's entry selected
//   dialog BUTTON [VALUE]        the open dialog's button (its text, bare or in quotes, or positive / negative /
//                                neutral) pressed; VALUE first sets a date picker dialog (yyyy-MM-dd)
//   back                         the back key
//   touch ID down|move|up X Y    a touch at X,Y in the view ID
//   wait MS                      lets MS milliseconds pass, running what is posted to the UI queue
//   alarms                       the alarms kept
//   fire                         delivers the alarms whose time has come
//   notifications                the notifications posted, numbered from 0
//   open N                       notification N tapped
//   quit
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android
{
    public class Device
    {
        public const int ScreenWidth = 1080;
        public const int ScreenHeight = 1920;

        // The app is idle when nothing has been posted to the UI queue for this long and no progress dialog shows (at
        // most MaxSettle in all).
        const int QuietMilliseconds = 100;
        const int MaxSettleMilliseconds = 10000;

        class Alarm
        {
            internal AlarmType Type;
            internal long Trigger;
            internal long Interval;
            internal PendingIntent Operation;
        }

        class Posted
        {
            internal string Tag;
            internal int Id;
            internal Android.App.Notification Notification;
            internal bool New;
        }

        // The device running; a context that was not made by a device uses it.
        internal static Device Current { get; private set; }

        readonly Assembly app;
        readonly string resources;
        readonly string data;
        readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        // The ids that the libraries the app uses give their own views (Resource.Id of each), by name.
        readonly List<KeyValuePair<string, int>> libraryIds = new List<KeyValuePair<string, int>>();
        readonly UiQueue queue = new UiQueue();
        readonly Screen screen = new Screen(ScreenWidth, ScreenHeight);
        readonly WindowManagerImpl windowManager = new WindowManagerImpl(new Display(ScreenHeight));
        readonly Vibrator vibrator = new Vibrator();
        readonly PowerManager powerManager = new PowerManager();
        readonly AlarmManager alarmManager;
        readonly NotificationManager notificationManager;
        readonly Android.Net.ConnectivityManager connectivityManager;
        readonly LayoutReader layouts;
        readonly Dictionary<string, SharedPreferencesFile> preferences = new Dictionary<string, SharedPreferencesFile>();
        readonly List<Activity> activities = new List<Activity>();
        readonly List<Dialog> dialogs = new List<Dialog>();
        readonly List<Alarm> alarms = new List<Alarm>();
        readonly List<Posted> notifications = new List<Posted>();
        readonly List<KeyValuePair<BroadcastReceiver, IntentFilter>> receivers = new List<KeyValuePair<BroadcastReceiver, IntentFilter>>();
        // The pending intents the app has made (PendingIntent keeps them here).
        internal readonly List<PendingIntent> PendingIntents = new List<PendingIntent>();
        Dictionary<string, XElement> values;
        Android.Content.Res.Resources appResources;

        // The application context: the app's [Application] once started.
        public Context Context { get; private set; }

        // The data folder: files/, databases/, shared_prefs/, cache/.
        public string DataFolder { get { return data; } }

        // The network: the device is online (Network) over Wi-Fi (Wifi) unless told otherwise; a phone without Wi-Fi
        // has NoWifi set.
        public bool Network { get; set; }
        public bool Wifi { get; set; }
        public bool NoWifi { get; set; }

        public Activity TopActivity { get { return activities.LastOrDefault(); } }
        public IList<Activity> Activities { get { return activities.ToList(); } }
        // The dialogs shown: those of the top screen (a screen's dialog goes away with it while another screen is on
        // top), and those made with the application's context.
        public IList<Dialog> Dialogs { get { return dialogs.Where(dialog => !(dialog.Context is Activity) || dialog.Context == TopActivity).ToList(); } }
        public Dialog TopDialog { get { return Dialogs.LastOrDefault(); } }

        // app: the assembly whose Resource.Id names the views; resources: the folder that holds layout/. The data
        // folder is a new temporary one.
        public Device(Assembly app, string resources)
            : this(app, resources, System.IO.Path.Combine(System.IO.Path.GetTempPath(), "device-" + Guid.NewGuid().ToString("N")))
        {
        }

        public Device(Assembly app, string resources, string data)
        {
            this.app = app;
            this.resources = resources;
            this.data = System.IO.Path.GetFullPath(data);
            Current = this;
            // The phone is set to German, the app's language.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
            Network = true;
            Wifi = true;
            Directory.CreateDirectory(System.IO.Path.Combine(this.data, "databases"));
            foreach (Type type in AppTypes().Where(type => type.Name == "Id" && type.DeclaringType != null && type.DeclaringType.Name == "Resource"))
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(field => field.FieldType == typeof(int)))
                    ids[field.Name] = (int)field.GetValue(null);
            }
            foreach (AssemblyName reference in app.GetReferencedAssemblies())
            {
                Assembly library;
                try
                {
                    library = Assembly.Load(reference);
                }
                catch (IOException)
                {
                    continue;
                }
                if (library.GlobalAssemblyCache)
                    continue;
                Type idClass = TypesOf(library).FirstOrDefault(type => type.Name == "Id" && type.DeclaringType != null && type.DeclaringType.Name == "Resource");
                if (idClass != null)
                    foreach (FieldInfo field in idClass.GetFields(BindingFlags.Public | BindingFlags.Static).Where(field => field.FieldType == typeof(int)))
                        libraryIds.Add(new KeyValuePair<string, int>(field.Name, (int)field.GetValue(null)));
            }
            Application.SynchronizationContext = queue;
            alarmManager = new AlarmManager(this);
            notificationManager = new NotificationManager(this);
            connectivityManager = new Android.Net.ConnectivityManager(this);
            Context = new Application { Device = this };
            layouts = new LayoutReader(Context, app, ids, resources);
        }

        // The device for the app assembly at that path; its layouts are read from the Resources folder beside it.
        public static Device Open(string appPath, string data)
        {
            string folder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(appPath));
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                string path = System.IO.Path.Combine(folder, new AssemblyName(args.Name).Name + ".dll");
                return File.Exists(path) ? Assembly.LoadFrom(path) : null;
            };
            return new Device(Assembly.LoadFrom(appPath), System.IO.Path.Combine(folder, "Resources"), data);
        }

        IEnumerable<Type> AppTypes()
        {
            return TypesOf(app);
        }

        static IEnumerable<Type> TypesOf(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(type => type != null);
            }
        }

        internal Application Application { get { return (Application)Context; } }
        internal string PackageName { get { return app.GetName().Name.ToLowerInvariant(); } }
        internal Android.Content.Res.Resources Resources { get { return appResources ?? (appResources = new Android.Content.Res.Resources(this)); } }

        // Presets a value in the app's default shared preferences; "file:key" names another preferences file.
        public void SetPreference(string name, string value)
        {
            int colon = name.IndexOf(':');
            string file = colon < 0 ? PackageName + "_preferences" : name.Substring(0, colon);
            SharedPreferencesFile(file).Preset(name.Substring(colon + 1), value);
        }

        // Starts the app: its [Application] (through its (IntPtr, JniHandleOwnership) constructor, then OnCreate),
        // then its launcher screen ([Activity(MainLauncher = true)]).
        public void Start()
        {
            Type applicationType = AppTypes().FirstOrDefault(type => typeof(Application).IsAssignableFrom(type) && type.GetCustomAttribute<ApplicationAttribute>() != null);
            if (applicationType != null)
            {
                ConstructorInfo constructor = applicationType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
                if (constructor == null)
                    throw new InvalidOperationException(applicationType + " has no (IntPtr, JniHandleOwnership) constructor");
                Application application = (Application)Invoke(() => constructor.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }));
                application.Device = this;
                Context = application;
                application.OnCreate();
            }
            Type launcher = AppTypes().FirstOrDefault(type => typeof(Activity).IsAssignableFrom(type) && type.GetCustomAttribute<ActivityAttribute>() != null && type.GetCustomAttribute<ActivityAttribute>().MainLauncher);
            if (launcher == null)
                throw new InvalidOperationException("The app has no [Activity(MainLauncher = true)]");
            StartActivity(Context, new Intent(Context, launcher).SetAction(Intent.ActionMain).AddFlags(ActivityFlags.NewTask), -1);
            Settle();
        }

        static object Invoke(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        // The views of layout/NAME.axml (or .xml).
        public View Inflate(string layout)
        {
            string path = System.IO.Path.Combine(resources, "layout", layout + ".axml");
            if (!File.Exists(path))
                path = System.IO.Path.ChangeExtension(path, ".xml");
            return layouts.Read(path);
        }

        // A root view of its own on the screen (when no activity shows); it is laid out with the next frame.
        public void Show(View root)
        {
            screen.Show(root);
        }

        // The view with that Resource.Id name (the app's, or a library's own): in the open dialog when there is one,
        // else on the top screen. A text in double quotes ("Speichern") names the view that shows that text (one that is
        // shown first).
        public T FindViewById<T>(string id) where T : View
        {
            View root = TopDialog != null ? TopDialog.Content : TopActivity != null ? TopActivity.Content : screen.Root;
            string text = QuotedText(id);
            if (text != null)
            {
                View shown = root == null ? null : ViewActions.FindByText(root, text);
                if (shown == null)
                    throw new ArgumentException("No view shows \"" + text + "\"" + (TopDialog != null ? " in the dialog" : " on the screen"));
                return (T)shown;
            }
            List<int> candidates = IdsOf(id);
            if (candidates.Count == 0)
                throw new ArgumentException("Resource.Id has no " + id);
            View view = root == null ? null : candidates.Select(candidate => root.FindViewById(candidate)).FirstOrDefault(found => found != null);
            if (view == null)
                throw new ArgumentException("No view " + id + (TopDialog != null ? " in the dialog" : " on the screen"));
            return (T)view;
        }

        // A touch at x,y in the view; the event's raw place is on the screen.
        public void Touch(View view, MotionEventActions action, float x, float y)
        {
            Idle();
            int[] location = new int[2];
            view.GetLocationOnScreen(location);
            view.DispatchTouchEvent(new MotionEvent(action, x, y, location[0] + x, location[1] + y));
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

        // The top screen (title, views, options menu), the open dialogs, the toasts and notifications that are new.
        public string Screen()
        {
            Idle();
            StringWriter output = new StringWriter();
            Activity top = TopActivity;
            if (top != null)
            {
                output.WriteLine("== " + top.Title + " (" + top.GetType().Name + ")");
                if (top.Content != null)
                    output.Write(Indent(ViewActions.Print(top.Content, IdName), "  "));
                DeviceMenu menu = OptionsMenu(top);
                if (menu != null && menu.Size() > 0)
                {
                    output.WriteLine("  menu:");
                    output.Write(Indent(ViewActions.PrintMenu(menu, IdName), "    "));
                }
            }
            else if (screen.Root != null)
                output.Write(ViewActions.Print(screen.Root, IdName));
            else if (Context.GetType() != typeof(Application))
                output.WriteLine("== (no screen: the app is closed)");

            foreach (Dialog dialog in Dialogs)
            {
                output.WriteLine("-- dialog (" + dialog.GetType().Name + ")");
                dialog.PrintText(output, "  ");
                if (dialog.Content != null)
                    output.Write(Indent(ViewActions.Print(dialog.Content, IdName), "  "));
                if (dialog.Buttons.Count > 0)
                    output.WriteLine("  buttons: " + string.Join(" ", dialog.Buttons.Select(button => "[" + button + "]")));
            }

            foreach (string toast in ViewActions.TakeToasts(this))
                output.WriteLine("toast \"" + toast + "\"");

            lock (notifications)
            {
                foreach (Posted posted in notifications.Where(posted => posted.New))
                {
                    output.WriteLine("notification " + notifications.IndexOf(posted) + " " + Describe(posted.Notification));
                    posted.New = false;
                }
            }
            return output.ToString();
        }

        static string Indent(string text, string indent)
        {
            StringWriter output = new StringWriter();
            foreach (string line in text.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
                output.WriteLine(indent + line);
            return output.ToString();
        }

        // The Resource.Id name of an id, null when it has none.
        string IdName(int id)
        {
            return ids.Concat(libraryIds).Where(pair => pair.Value == id).Select(pair => pair.Key).FirstOrDefault();
        }

        List<int> IdsOf(string name)
        {
            return ids.Concat(libraryIds).Where(pair => pair.Key == name).Select(pair => pair.Value).ToList();
        }

        int IdOf(string name)
        {
            List<int> candidates = IdsOf(name);
            if (candidates.Count == 0)
                throw new ArgumentException("Resource.Id has no " + name);
            return candidates[0];
        }

        // The screen's options menu, as the screen fills it; null when it shows none.
        DeviceMenu OptionsMenu(Activity activity)
        {
            DeviceMenu menu = new DeviceMenu();
            return activity.OnCreateOptionsMenu(menu) && activity.OnPrepareOptionsMenu(menu) ? menu : null;
        }

        // A command's words, split on spaces; a text in double quotes is one word (with its quotes, so that it names a
        // view by its text) and may hold spaces.
        static List<KeyValuePair<int, string>> Words(string command)
        {
            List<KeyValuePair<int, string>> words = new List<KeyValuePair<int, string>>();
            int i = 0;
            while (i < command.Length)
            {
                if (char.IsWhiteSpace(command[i]))
                {
                    i++;
                    continue;
                }
                int start = i;
                if (command[i] == '"')
                {
                    int close = command.IndexOf('"', i + 1);
                    i = close < 0 ? command.Length : close + 1;
                }
                else
                {
                    while (i < command.Length && !char.IsWhiteSpace(command[i]))
                        i++;
                }
                words.Add(new KeyValuePair<int, string>(start, command.Substring(start, i - start)));
            }
            return words;
        }

        static int Number(string word)
        {
            return int.Parse(word, CultureInfo.InvariantCulture);
        }

        static bool IsNumber(string word)
        {
            int number;
            return int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out number);
        }

        // Runs one command (the list at the top of this file) and returns what it prints. Wherever a command takes an
        // ID, a text in double quotes names the view that shows that text instead (a button's "Speichern", a check
        // box's "Mails"); in a row form (LIST N CHILD) it names the view in row N.
        public string Execute(string command)
        {
            List<KeyValuePair<int, string>> positioned = Words(command);
            if (positioned.Count == 0)
                return "";
            string[] words = positioned.Select(word => word.Value).ToArray();
            Func<int, string> rest = n => n < positioned.Count ? command.Substring(positioned[n].Key).TrimEnd() : "";
            string output = "";
            switch (words[0])
            {
                case "screen":
                    return Screen();
                case "tap":
                    if (words.Length >= 4)
                        TapInRow(words[1], Number(words[2]), words[3]);
                    else
                        Tap(words[1]);
                    break;
                case "long":
                    if (words.Length >= 4)
                        LongTapInRow(words[1], Number(words[2]), words[3]);
                    else
                        LongTap(words[1]);
                    break;
                case "item":
                    Item(words[1], Number(words[2]));
                    break;
                case "type":
                    // type LIST N CHILD TEXT when ID is a list and N a number; else type ID TEXT.
                    if (words.Length >= 4 && IsNumber(words[2]) && FindViewById<View>(words[1]) is AdapterView)
                        Type(words[1], Number(words[2]), words[3], rest(4));
                    else
                        Type(words[1], rest(2));
                    break;
                case "check":
                    if (words.Length >= 4)
                        Check(words[1], Number(words[2]), words[3]);
                    else
                        Check(words[1]);
                    break;
                case "rate":
                    if (words.Length >= 5)
                        Rate(words[1], Number(words[2]), words[3], float.Parse(words[4], CultureInfo.InvariantCulture));
                    else
                        Rate(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                    break;
                case "menu":
                    Menu(rest(1));
                    break;
                case "nav":
                    Navigate(rest(1));
                    break;
                case "dialog":
                    string button = QuotedText(words.ElementAtOrDefault(1));
                    PressDialog(button != null ? (button + " " + rest(2)).TrimEnd() : rest(1));
                    break;
                case "back":
                    Back();
                    break;
                case "touch":
                    MotionEventActions action = (MotionEventActions)Enum.Parse(typeof(MotionEventActions), words[2], true);
                    Touch(FindViewById<View>(words[1]), action, float.Parse(words[3], CultureInfo.InvariantCulture), float.Parse(words[4], CultureInfo.InvariantCulture));
                    break;
                case "wait":
                    Wait(Number(words[1]));
                    break;
                case "alarms":
                    return Alarms();
                case "fire":
                    output = Fire();
                    break;
                case "notifications":
                    return Notifications();
                case "open":
                    OpenNotification(Number(words[1]));
                    break;
                default:
                    return "unknown command: " + command + Environment.NewLine;
            }
            Settle();
            return output;
        }

        // Reads one command a line until "quit" or the end; empty lines and lines starting with # are passed over. A
        // command that fails is reported, as the app would crash there, and the next one is read.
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
                try
                {
                    output.Write(Execute(line));
                }
                catch (Exception e)
                {
                    output.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
                    Console.Error.WriteLine(e);
                }
                output.Flush();
            }
        }

        // The view actions of the commands (ViewActions does them as a finger would). ID is a Resource.Id name or a
        // text in double quotes; CHILD the same within row N of the list LIST.

        public void Tap(string id)
        {
            View view = FindViewById<View>(id);
            Idle();
            ViewActions.Tap(view);
        }

        public void LongTap(string id)
        {
            View view = FindViewById<View>(id);
            Idle();
            ViewActions.LongTap(view);
        }

        public void Item(string id, int position)
        {
            View list = FindViewById<View>(id);
            Idle();
            ViewActions.ItemClick(list, position);
        }

        public void TapInRow(string id, int position, string child)
        {
            ViewActions.Tap(RowChild(id, position, child));
        }

        public void LongTapInRow(string id, int position, string child)
        {
            ViewActions.LongTap(RowChild(id, position, child));
        }

        public void Type(string id, string text)
        {
            View view = FindViewById<View>(id);
            Idle();
            ViewActions.Type(view, text);
        }

        public void Type(string id, int position, string child, string text)
        {
            ViewActions.Type(RowChild(id, position, child), text);
        }

        public void Check(string id)
        {
            View view = FindViewById<View>(id);
            Idle();
            ViewActions.Check(view);
        }

        public void Check(string id, int position, string child)
        {
            ViewActions.Check(RowChild(id, position, child));
        }

        public void Rate(string id, float rating)
        {
            View view = FindViewById<View>(id);
            Idle();
            ViewActions.Rate(view, rating);
        }

        public void Rate(string id, int position, string child, float rating)
        {
            ViewActions.Rate(RowChild(id, position, child), rating);
        }

        // The view CHILD (an id name or a "text") in row N of the list ID, the frame laid out.
        View RowChild(string id, int position, string child)
        {
            View list = FindViewById<View>(id);
            Idle();
            string text = QuotedText(child);
            return text != null ? ViewActions.RowChild(list, position, text) : ViewActions.RowChild(list, position, IdOf(child));
        }

        // The text of a word in double quotes ("Mails" -> Mails); null for an id name.
        static string QuotedText(string word)
        {
            if (word == null || !word.StartsWith("\""))
                return null;
            return word.Length > 1 && word.EndsWith("\"") ? word.Substring(1, word.Length - 2) : word.Substring(1);
        }

        public void Menu(string id)
        {
            Activity top = TopActivity;
            if (top == null)
                throw new InvalidOperationException("No screen");
            Idle();
            if (TopDialog != null)
                throw new InvalidOperationException("A dialog is open");
            DeviceMenu menu = OptionsMenu(top);
            string title = QuotedText(id);
            IMenuItem item = menu == null ? null : title != null ? menu.Items.FirstOrDefault(entry => entry.Title == title) : menu.FindItem(IdOf(id));
            if (item == null || !item.IsVisible)
                throw new InvalidOperationException("The options menu has no entry " + id);
            if (!item.IsEnabled)
                throw new InvalidOperationException("The options menu's entry " + id + " is disabled");
            top.OnOptionsItemSelected(item);
        }

        public void Navigate(string id)
        {
            Activity top = TopActivity;
            if (top == null || top.Content == null)
                throw new InvalidOperationException("No screen");
            Idle();
            if (TopDialog != null)
                throw new InvalidOperationException("A dialog is open");
            string title = QuotedText(id);
            if (title != null)
                ViewActions.Navigate(top.Content, title);
            else
                ViewActions.Navigate(top.Content, IdOf(id));
        }

        // "dialog Nur diese" presses that button; "dialog OK 2026-12-24" sets the picker's value first.
        public void PressDialog(string button)
        {
            Dialog dialog = TopDialog;
            if (dialog == null)
                throw new InvalidOperationException("No dialog is open");
            Idle();
            if (dialog.Press(button, null))
                return;
            int space = button.LastIndexOf(' ');
            if (space > 0 && dialog.Press(button.Substring(0, space), button.Substring(space + 1)))
                return;
            throw new InvalidOperationException("The dialog has no button " + button);
        }

        // The back key: an open dialog is cancelled, else the top screen handles it.
        public void Back()
        {
            Idle();
            if (TopDialog != null)
                TopDialog.OnBackPressed();
            else if (TopActivity != null)
                TopActivity.OnBackPressed();
        }

        // A frame: the screen is laid out, then what is posted to the UI queue runs (as Android runs a view's posts
        // after its first layout), then the screen is laid out again.
        void Idle()
        {
            Layout();
            queue.RunAll();
            Layout();
        }

        void Layout()
        {
            Activity top = TopActivity;
            if (top != null && top.Screen != null)
                top.Screen.Layout();
            else
                screen.Layout();
            foreach (Dialog dialog in Dialogs)
                if (dialog.Screen != null)
                    dialog.Screen.Layout();
        }

        // Runs the UI queue until the app is idle: the app's own threads may still post (a background task's
        // result), so the device waits until nothing has come for a moment.
        void Settle()
        {
            // The count is read before the queue is run, so work posted while it runs is run on the next round.
            long seen = queue.PostedCount;
            Idle();
            Stopwatch all = Stopwatch.StartNew();
            Stopwatch quiet = Stopwatch.StartNew();
            // A shown progress dialog stands for work still running in the background.
            while ((quiet.ElapsedMilliseconds < QuietMilliseconds || dialogs.OfType<ProgressDialog>().Any(dialog => dialog.IsShowing)) && all.ElapsedMilliseconds < MaxSettleMilliseconds)
            {
                Thread.Sleep(5);
                if (queue.PostedCount != seen)
                {
                    seen = queue.PostedCount;
                    Idle();
                    quiet.Restart();
                }
            }
        }

        // Activities: a started screen is created (OnCreate, OnStart, OnResume) on the UI queue after the current work,
        // as on Android; the one below is paused, then stopped.

        internal void StartActivity(Context caller, Intent intent, int requestCode)
        {
            Type type = ActivityType(intent);
            queue.Post(state => Launch(caller, type, intent, requestCode), null);
        }

        Type ActivityType(Intent intent)
        {
            Type type = intent.ComponentType;
            if (type == null && intent.Action != null)
                type = AppTypes().FirstOrDefault(candidate => typeof(Activity).IsAssignableFrom(candidate)
                    && candidate.GetCustomAttributes<IntentFilterAttribute>().Any(filter => filter.Actions.Contains(intent.Action)));
            if (type == null || !typeof(Activity).IsAssignableFrom(type))
                throw new ActivityNotFoundException("No Activity found to handle " + intent);
            return type;
        }

        void Launch(Context caller, Type type, Intent intent, int requestCode)
        {
            ActivityAttribute attribute = type.GetCustomAttribute<ActivityAttribute>();
            bool singleTop = (intent.Flags & ActivityFlags.SingleTop) != 0 || (attribute != null && attribute.LaunchMode == LaunchMode.SingleTop);

            if ((intent.Flags & ActivityFlags.NewTask) != 0 && (intent.Flags & ActivityFlags.ClearTask) != 0)
                foreach (Activity old in activities.ToList())
                    Remove(old, false);

            if ((intent.Flags & ActivityFlags.ClearTop) != 0)
            {
                Activity existing = activities.LastOrDefault(activity => activity.GetType() == type);
                if (existing != null)
                {
                    foreach (Activity above in activities.Skip(activities.IndexOf(existing) + 1).Reverse().ToList())
                        Remove(above, false);
                    if (singleTop)
                    {
                        existing.Intent = intent;
                        existing.PerformNewIntent(intent);
                        Resume(existing);
                        return;
                    }
                    Remove(existing, false);
                }
            }

            Activity top = TopActivity;
            if (singleTop && top != null && top.GetType() == type)
            {
                top.PerformPause();
                top.Intent = intent;
                top.PerformNewIntent(intent);
                top.PerformResume();
                return;
            }

            Activity created = (Activity)Invoke(() => Activator.CreateInstance(type, true));
            created.Device = this;
            created.Intent = intent;
            if (requestCode >= 0 && caller is Activity)
            {
                created.ResultTo = (Activity)caller;
                created.RequestCode = requestCode;
            }
            if (top != null && top.Resumed)
                top.PerformPause();
            activities.Add(created);
            created.PerformCreate(null);
            if (!created.Finishing)
            {
                created.PerformStart();
                created.PerformResume();
            }
            if (top != null && activities.Contains(top) && !top.Stopped)
            {
                top.PerformStop();
                ActivityAttribute topAttribute = top.GetType().GetCustomAttribute<ActivityAttribute>();
                if ((topAttribute != null && topAttribute.NoHistory) || (top.Intent != null && (top.Intent.Flags & ActivityFlags.NoHistory) != 0))
                    top.Finish();
            }
        }

        internal void Finish(Activity activity)
        {
            queue.Post(state => Remove(activity, true), null);
        }

        // The activity leaves the stack; when it was on top, the one below comes back (with the result it asked for).
        void Remove(Activity activity, bool resumeBelow)
        {
            if (!activities.Contains(activity))
                return;
            bool wasTop = activity == TopActivity;
            if (activity.Resumed)
                activity.PerformPause();
            activities.Remove(activity);
            dialogs.RemoveAll(dialog => dialog.Context == activity);
            if (activity.ResultTo != null && activities.Contains(activity.ResultTo))
                activity.ResultTo.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
            if (wasTop && resumeBelow && TopActivity != null)
                Resume(TopActivity);
            if (!activity.Stopped)
                activity.PerformStop();
            activity.PerformDestroy();
        }

        void Resume(Activity activity)
        {
            if (activity.Resumed)
                return;
            if (activity.Stopped)
                activity.PerformRestart();
            activity.PerformResume();
        }

        // Dialogs and values of the app's resources.

        internal void ShowDialog(Dialog dialog)
        {
            dialogs.Remove(dialog);
            dialogs.Add(dialog);
        }

        internal void CloseDialog(Dialog dialog)
        {
            dialogs.Remove(dialog);
        }

        internal string GetString(int id)
        {
            string name = layouts.NameOf("String", id);
            return name == null ? null : layouts.GetString(name);
        }

        // A label: "@string/x" is the app's string x.
        internal string Text(string label)
        {
            if (label.StartsWith("@string/"))
                return layouts.GetString(label.Substring("@string/".Length)) ?? label;
            return label;
        }

        XElement Value(string kind, string element, int id)
        {
            string name = layouts.NameOf(kind, id);
            if (name == null)
                return null;
            if (values == null)
            {
                values = new Dictionary<string, XElement>();
                string folder = System.IO.Path.Combine(resources, "values");
                if (Directory.Exists(folder))
                    foreach (string file in Directory.GetFiles(folder, "*.xml").OrderBy(file => file, StringComparer.Ordinal))
                        foreach (XElement value in XDocument.Load(file).Root.Elements().Where(value => value.Attribute("name") != null))
                            values[value.Name.LocalName + "/" + (string)value.Attribute("name")] = value;
            }
            XElement found;
            return values.TryGetValue(element + "/" + name, out found) ? found : null;
        }

        internal string[] GetStringArray(int id)
        {
            XElement array = Value("Array", "string-array", id);
            return array == null ? null : array.Elements().Select(item => Text(item.Value)).ToArray();
        }

        internal float? GetDimension(int id)
        {
            XElement dimension = Value("Dimension", "dimen", id);
            if (dimension == null)
                return null;
            string number = new string(dimension.Value.Trim().TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            return float.Parse(number, CultureInfo.InvariantCulture);
        }

        internal int? GetColor(int id)
        {
            XElement color = Value("Color", "color", id);
            return color == null ? (int?)null : Color.ParseColor(color.Value.Trim()).ToArgb();
        }

        // Files and shared preferences.

        internal Java.IO.File Folder(string name)
        {
            string path = System.IO.Path.Combine(data, name);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }

        internal ISharedPreferences SharedPreferences(string name)
        {
            return SharedPreferencesFile(name);
        }

        SharedPreferencesFile SharedPreferencesFile(string name)
        {
            lock (preferences)
            {
                SharedPreferencesFile file;
                if (!preferences.TryGetValue(name, out file))
                    preferences[name] = file = new SharedPreferencesFile(System.IO.Path.Combine(data, "shared_prefs", name + ".xml"));
                return file;
            }
        }

        // Broadcasts and receivers: delivered on the UI queue, as on Android.

        internal void SendBroadcast(Intent intent)
        {
            List<KeyValuePair<BroadcastReceiver, Context>> targets = new List<KeyValuePair<BroadcastReceiver, Context>>();
            if (intent.ComponentType != null)
            {
                if (!typeof(BroadcastReceiver).IsAssignableFrom(intent.ComponentType))
                    throw new ArgumentException(intent.ComponentType + " is not a BroadcastReceiver");
                targets.Add(new KeyValuePair<BroadcastReceiver, Context>(NewReceiver(intent.ComponentType), Context));
            }
            else if (intent.Action != null)
            {
                foreach (Type type in AppTypes().Where(type => typeof(BroadcastReceiver).IsAssignableFrom(type) && !type.IsAbstract
                    && type.GetCustomAttributes<IntentFilterAttribute>().Any(filter => filter.Actions.Contains(intent.Action))))
                    targets.Add(new KeyValuePair<BroadcastReceiver, Context>(NewReceiver(type), Context));
                lock (receivers)
                    foreach (KeyValuePair<BroadcastReceiver, IntentFilter> registered in receivers.Where(pair => pair.Value.HasAction(intent.Action)))
                        targets.Add(new KeyValuePair<BroadcastReceiver, Context>(registered.Key, Context));
            }
            foreach (KeyValuePair<BroadcastReceiver, Context> target in targets)
                queue.Post(state => target.Key.OnReceive(target.Value, intent), null);
        }

        BroadcastReceiver NewReceiver(Type type)
        {
            return (BroadcastReceiver)Invoke(() => Activator.CreateInstance(type, true));
        }

        internal void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers)
                receivers.Add(new KeyValuePair<BroadcastReceiver, IntentFilter>(receiver, filter));
        }

        internal void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers)
            {
                if (receivers.RemoveAll(pair => pair.Key == receiver) == 0)
                    throw new Java.Lang.IllegalArgumentException("Receiver not registered: " + receiver);
            }
        }

        internal Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case Context.WindowService:
                    return windowManager;
                case Context.VibratorService:
                    return vibrator;
                case Context.AlarmService:
                    return alarmManager;
                case Context.NotificationService:
                    return notificationManager;
                case Context.PowerService:
                    return powerManager;
                case Context.ConnectivityService:
                    return connectivityManager;
                case Context.LayoutInflaterService:
                    return LayoutInflater.From(Context);
                default:
                    return null;
            }
        }

        // Alarms: one a pending intent; a new one for the same pending intent replaces it.

        internal void SetAlarm(AlarmType type, long trigger, long interval, PendingIntent operation)
        {
            lock (alarms)
            {
                alarms.RemoveAll(alarm => alarm.Operation == operation);
                alarms.Add(new Alarm { Type = type, Trigger = trigger, Interval = interval, Operation = operation });
            }
        }

        internal void CancelAlarm(PendingIntent operation)
        {
            lock (alarms)
                alarms.RemoveAll(alarm => alarm.Operation == operation);
        }

        static long Now(AlarmType type)
        {
            return type == AlarmType.Rtc || type == AlarmType.RtcWakeup ? DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() : SystemClock.ElapsedRealtime();
        }

        static string When(Alarm alarm)
        {
            long inMilliseconds = alarm.Trigger - Now(alarm.Type);
            DateTime when = DateTime.Now.AddMilliseconds(inMilliseconds);
            return when.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + (alarm.Interval > 0 ? " every " + alarm.Interval / 1000 + " s" : "");
        }

        public string Alarms()
        {
            StringWriter output = new StringWriter();
            lock (alarms)
            {
                if (alarms.Count == 0)
                    output.WriteLine("no alarms");
                for (int i = 0; i < alarms.Count; i++)
                    output.WriteLine("alarm " + i + " " + When(alarms[i]) + " " + alarms[i].Operation + " " + ExtrasOf(alarms[i].Operation.Intent));
            }
            return output.ToString();
        }

        static string ExtrasOf(Intent intent)
        {
            Bundle extras = intent.Extras;
            return extras == null ? "" : extras.ToString();
        }

        // Delivers the alarms whose time has come (a repeating one comes again an interval from now); what the
        // receivers set in turn and is due already follows, up to 20 rounds. An alarm set for the current millisecond
        // is due: a time rounded to the nearest millisecond can lie one ahead of the clock cut to whole ones.
        public string Fire()
        {
            StringWriter output = new StringWriter();
            for (int round = 0; round < 20; round++)
            {
                List<Alarm> due;
                lock (alarms)
                {
                    due = alarms.Where(alarm => alarm.Trigger <= Now(alarm.Type) + 1).ToList();
                    foreach (Alarm alarm in due)
                    {
                        if (alarm.Interval > 0)
                            alarm.Trigger = Now(alarm.Type) + alarm.Interval;
                        else
                            alarms.Remove(alarm);
                    }
                }
                if (due.Count == 0)
                    break;
                foreach (Alarm alarm in due)
                {
                    output.WriteLine("fired " + alarm.Operation);
                    alarm.Operation.Send();
                }
                Idle();
            }
            return output.ToString();
        }

        // Notifications: one a tag and id; posted again, it replaces the shown one and is new again.

        internal void PostNotification(string tag, int id, Android.App.Notification notification)
        {
            lock (notifications)
            {
                Posted posted = notifications.FirstOrDefault(shown => shown.Tag == tag && shown.Id == id);
                if (posted == null)
                    notifications.Add(posted = new Posted { Tag = tag, Id = id });
                posted.Notification = notification;
                posted.New = true;
            }
        }

        internal void CancelNotification(string tag, int id)
        {
            lock (notifications)
                notifications.RemoveAll(shown => shown.Tag == tag && shown.Id == id);
        }

        static string Describe(Android.App.Notification notification)
        {
            return "\"" + notification.ContentTitle + "\" \"" + notification.ContentText + "\"" + (notification.ContentIntent != null ? " -> " + notification.ContentIntent : "");
        }

        public string Notifications()
        {
            StringWriter output = new StringWriter();
            lock (notifications)
            {
                if (notifications.Count == 0)
                    output.WriteLine("no notifications");
                for (int i = 0; i < notifications.Count; i++)
                {
                    output.WriteLine("notification " + i + " " + Describe(notifications[i].Notification));
                    notifications[i].New = false;
                }
            }
            return output.ToString();
        }

        // The user taps notification N: its intent is sent, and an auto-cancel one goes away.
        public void OpenNotification(int index)
        {
            Posted posted;
            lock (notifications)
            {
                if (index < 0 || index >= notifications.Count)
                    throw new ArgumentException("There is no notification " + index);
                posted = notifications[index];
                if (posted.Notification.AutoCancel)
                    notifications.Remove(posted);
            }
            if (posted.Notification.ContentIntent != null)
                posted.Notification.ContentIntent.Send();
        }
    }
}
