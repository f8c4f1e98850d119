// Stand-in for Android.Webkit of the Android API: only the members the app calls. A WebView renders
// nothing: it prints each URL it loads, and the text of a page from the app's assets.
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Android.Views;
using StandIn;

namespace Android.Webkit
{
    public enum CacheModes
    {
        Default = -1
    }

    /// <summary>
    /// Built without a Context in this stub, unlike Android, whose WebView constructors all take
    /// one.
    /// </summary>
    public class WebView : View
    {
        private const string AssetPrefix = "file:///android_asset/";
        private readonly WebSettings _settings = new WebSettings();

        internal static bool ContentsDebuggingEnabled { get; private set; }
        internal WebViewClient Client { get; private set; }
        internal WebChromeClient ChromeClient { get; private set; }

        public WebSettings Settings { get { return _settings; } }
        public string Url { get; private set; }

        public static void SetWebContentsDebuggingEnabled(bool enabled)
        {
            ContentsDebuggingEnabled = enabled;
        }

        public void SetWebViewClient(WebViewClient client)
        {
            Client = client;
        }

        public void SetWebChromeClient(WebChromeClient client)
        {
            ChromeClient = client;
        }

        public void LoadUrl(string url)
        {
            Url = url;
            Device.Print("load: " + url);
            if (url.StartsWith(AssetPrefix))
            {
                var path = Device.AppFile("Assets", url.Substring(AssetPrefix.Length));
                Device.Print(File.Exists(path)
                    ? "page: " + Regex.Replace(Regex.Replace(File.ReadAllText(path), "<[^>]*>", " "), @"\s+", " ").Trim()
                    : "error: net::ERR_FILE_NOT_FOUND " + url);
            }
        }
    }

    /// <summary>Keeps each value set, under the name of its property or Set method.</summary>
    public class WebSettings
    {
        /// <summary>
        /// The default user agent is a fixed string in this stub, whereas Android's names the
        /// device's build and WebView version.
        /// </summary>
        private readonly SortedDictionary<string, object> _values = new SortedDictionary<string, object>
        {
            { "UserAgentString", "Mozilla/5.0 (Linux; Android; stand-in WebView) AppleWebKit/537.36 (KHTML, like Gecko) Mobile Safari/537.36" }
        };

        public enum PluginState
        {
            On
        }

        public enum RenderPriority
        {
            High
        }

        public IReadOnlyDictionary<string, object> Values { get { return _values; } }

        public bool JavaScriptEnabled { get { return Get<bool>(); } set { Set(value); } }
        public bool DomStorageEnabled { get { return Get<bool>(); } set { Set(value); } }
        public bool DatabaseEnabled { get { return Get<bool>(); } set { Set(value); } }
        public string DatabasePath { get { return Get<string>(); } set { Set(value); } }
        public bool AllowFileAccess { get { return Get<bool>(); } set { Set(value); } }
        public CacheModes CacheMode { get { return Get<CacheModes>(); } set { Set(value); } }
        /// <summary>
        /// A null or empty value is stored as given in this stub, unlike Android, which then falls
        /// back to the default user agent.
        /// </summary>
        public string UserAgentString { get { return Get<string>(); } set { Set(value); } }
        public bool UseWideViewPort { get { return Get<bool>(); } set { Set(value); } }
        public bool BuiltInZoomControls { get { return Get<bool>(); } set { Set(value); } }

        public void SetGeolocationEnabled(bool flag) { Set(flag, "GeolocationEnabled"); }
        public void SetAppCacheEnabled(bool flag) { Set(flag, "AppCacheEnabled"); }
        public void SetAppCacheMaxSize(long appCacheMaxSize) { Set(appCacheMaxSize, "AppCacheMaxSize"); }
        public void SetAppCachePath(string appCachePath) { Set(appCachePath, "AppCachePath"); }
        public void SetPluginState(PluginState state) { Set(state, "PluginState"); }
        public void SetRenderPriority(RenderPriority priority) { Set(priority, "RenderPriority"); }
        public void SetSupportZoom(bool support) { Set(support, "SupportZoom"); }

        /// <summary>
        /// An unset setting reads as default(T), so CacheMode gives 0 in this stub, unlike Android,
        /// whose cache mode starts at LOAD_DEFAULT (-1).
        /// </summary>
        private T Get<T>([CallerMemberName] string name = null)
        {
            object value;
            return _values.TryGetValue(name, out value) ? (T)value : default(T);
        }

        private void Set(object value, [CallerMemberName] string name = null)
        {
            _values[name] = value;
        }
    }

    public class WebViewClient
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            return false;
        }
    }

    public class WebChromeClient
    {
        public virtual bool OnConsoleMessage(ConsoleMessage consoleMessage)
        {
            return false;
        }

        /// <summary>By default no more quota is granted: the current one is kept.</summary>
        public virtual void OnExceededDatabaseQuota(string url, string databaseIdentifier, long quota, long estimatedDatabaseSize, long totalQuota, WebStorage.IQuotaUpdater quotaUpdater)
        {
            quotaUpdater.UpdateQuota(quota);
        }

        public virtual void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback)
        {
        }
    }

    public class ConsoleMessage
    {
        private readonly string _message;
        private readonly string _sourceId;
        private readonly int _lineNumber;

        public ConsoleMessage(string message, string sourceId, int lineNumber)
        {
            _message = message;
            _sourceId = sourceId;
            _lineNumber = lineNumber;
        }

        public string Message() { return _message; }
        public string SourceId() { return _sourceId; }
        public int LineNumber() { return _lineNumber; }
    }

    public static class WebStorage
    {
        public interface IQuotaUpdater
        {
            void UpdateQuota(long newQuota);
        }
    }

    public static class GeolocationPermissions
    {
        public interface ICallback
        {
            void Invoke(string origin, bool allow, bool retain);
        }
    }
}
