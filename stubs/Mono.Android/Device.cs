// Stand-in for the device itself, not an Android API: it does the host's part (launches and closes the app's
// MainLauncher activity, holds the network state and delivers its broadcasts, hands page events to the WebView's
// clients and presses dialog buttons), and prints what the screen and logcat show.
using System;
using System.Collections.Generic;
using DebuggableAttribute = System.Diagnostics.DebuggableAttribute;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Webkit;

namespace StandIn
{
    public static class Device
    {
        private static readonly List<string> _shown = new List<string>();
        private static readonly HashSet<ConnectivityType> _connected = new HashSet<ConnectivityType>();
        private static Assembly _app;
        private static long _quota;

        internal static readonly Dictionary<BroadcastReceiver, IntentFilter> Receivers = new Dictionary<BroadcastReceiver, IntentFilter>();

        /// <summary>Every line printed since the launch, for tests to read.</summary>
        public static IReadOnlyList<string> Shown { get { return _shown; } }
        public static Activity Activity { get; private set; }
        internal static string PackageName { get; private set; }
        internal static AlertDialog Dialog { get; set; }

        /// <summary>Whether the device has apps that take the activities the app starts.</summary>
        public static bool AppsInstalled { get; set; }

        /// <summary>A Debug build of the app is debuggable, as on a device.</summary>
        internal static bool Debuggable
        {
            get { return _app.GetCustomAttribute<DebuggableAttribute>()?.IsJITOptimizerDisabled == true; }
        }

        /// <summary>The first WebView of the activity's layout.</summary>
        public static WebView WebView { get { return Activity.Views.OfType<WebView>().First(); } }

        private static WebChromeClient ChromeClient { get { return WebView.ChromeClient ?? new WebChromeClient(); } }

        /// <summary>
        /// Launches the app's MainLauncher activity, with Wi-Fi connected or with no network.
        /// </summary>
        public static Activity Launch(Assembly app, bool connected)
        {
            _app = app;
            _shown.Clear();
            _connected.Clear();
            Receivers.Clear();
            Dialog = null;
            _quota = 0;
            AppsInstalled = true;
            if (connected)
            {
                _connected.Add(ConnectivityType.Wifi);
            }
            PackageName = (string)XDocument.Load(AppFile("Properties", "AndroidManifest.xml")).Root.Attribute("package");
            var launcher = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Activity = (Activity)Activator.CreateInstance(launcher);
            Activity.Create();
            return Activity;
        }

        /// <summary>The user closes the app: its activity is destroyed.</summary>
        public static void Close()
        {
            Activity.Destroy();
            Print("activity destroyed");
        }

        internal static bool IsConnected(ConnectivityType type)
        {
            return _connected.Contains(type);
        }

        /// <summary>Sets the network's state, then broadcasts the connectivity change.</summary>
        public static void SetNetwork(ConnectivityType type, bool connected)
        {
            if (connected)
            {
                _connected.Add(type);
            }
            else
            {
                _connected.Remove(type);
            }
            var intent = new Intent(ConnectivityManager.ConnectivityAction);
            foreach (var registered in Receivers.ToList().Where(r => r.Value.HasAction(intent.Action)))
            {
                registered.Key.OnReceive(Application.Context, intent);
            }
        }

        /// <summary>Prints the WebView's URL and settings.</summary>
        public static void Show()
        {
            Print("url: " + WebView.Url);
            Print("debugging: " + WebView.ContentsDebuggingEnabled);
            foreach (var setting in WebView.Settings.Values)
            {
                Print("setting " + setting.Key + ": " + setting.Value);
            }
        }

        /// <summary>A link tapped in the page: the WebView loads it itself only when its client leaves it.</summary>
        public static void Click(string url)
        {
            if (!(WebView.Client ?? new WebViewClient()).ShouldOverrideUrlLoading(WebView, url))
            {
                WebView.LoadUrl(url);
            }
        }

        /// <summary>The page writes a message to its console at a line of its source.</summary>
        public static void WriteConsole(int lineNumber, string message)
        {
            ChromeClient.OnConsoleMessage(new ConsoleMessage(message, WebView.Url, lineNumber));
        }

        /// <summary>The page's database needs more than its quota; the quota granted is kept.</summary>
        public static void ExceedDatabaseQuota(long estimatedSize)
        {
            ChromeClient.OnExceededDatabaseQuota(WebView.Url, "database", _quota, estimatedSize, _quota, new QuotaUpdater());
        }

        /// <summary>The page asks for the location, for its origin.</summary>
        public static void Locate()
        {
            var origin = new System.Uri(WebView.Url).GetLeftPart(UriPartial.Authority) + "/";
            ChromeClient.OnGeolocationPermissionsShowPrompt(origin, new GeolocationCallback());
        }

        /// <summary>Presses the button with this label on the dialog shown.</summary>
        public static void Press(string label)
        {
            (Dialog ?? throw new InvalidOperationException("No dialog is shown")).Press(label);
        }

        internal static void Print(string line)
        {
            Console.WriteLine(line);
            _shown.Add(line);
        }

        internal static string AppFile(params string[] parts)
        {
            return Path.Combine(Path.GetDirectoryName(_app.Location), Path.Combine(parts));
        }

        internal static string ResourceName(string kind, int id)
        {
            var field = ResourceFields(kind).FirstOrDefault(f => (int)f.GetValue(null) == id);
            return field != null ? field.Name : throw new InvalidOperationException("Resource ID #0x" + id.ToString("x") + " not found");
        }

        internal static int ResourceId(string kind, string name)
        {
            var field = ResourceFields(kind).FirstOrDefault(f => f.Name == name);
            return field != null ? (int)field.GetValue(null) : throw new InvalidOperationException("No resource " + kind + "." + name);
        }

        private static FieldInfo[] ResourceFields(string kind)
        {
            return _app.GetTypes().Single(t => t.Name == "Resource" && !t.IsNested).GetNestedType(kind).GetFields();
        }

        private class QuotaUpdater : WebStorage.IQuotaUpdater
        {
            public void UpdateQuota(long newQuota)
            {
                _quota = newQuota;
                Print("quota: " + newQuota);
            }
        }

        private class GeolocationCallback : GeolocationPermissions.ICallback
        {
            public void Invoke(string origin, bool allow, bool retain)
            {
                Print("geolocation: " + origin + " allowed " + allow + ", remembered " + retain);
            }
        }
    }
}
