/*
 * The launcher activity hosts one WebView. On creation it loads the layout, applies a fixed series
 * of settings and client wrappers, and then either opens the factory's web application at once or,
 * when offline, shows a bundled waiting page. While waiting, it listens for connectivity
 * broadcasts until a connection appears. Orientation and screen-size changes are declared as
 * handled, so rotating does not recreate the activity and rerun this sequence.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Shared;
using System;
using Application = Android.App.Application;

namespace XamarinStandaloneAndroid
{
    [Activity(MainLauncher = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, Theme = "@android:style/Theme.NoTitleBar", Icon = "@drawable/icon")]
    public class MainActivity : Activity
    {
        /// <summary>
        /// Assigned in `SetupWebView`, then shared by every Setup method and handed to the web
        /// application when it opens.
        /// </summary>
        private Android.Webkit.WebView _webView;
        private readonly NetworkStateReceiver _networkStateReceiver = new NetworkStateReceiver();
        /// <summary>
        /// True only between `SetupNetworkMonitoring` and `TearDownNetworkMonitoring`. It keeps the
        /// receiver from being unregistered when it is not registered, which Android rejects with
        /// an exception.
        /// </summary>
        private bool _monitoringNetwork;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Main);
            // Must follow `SetContentView`, because `FindViewById` searches the layout inflated
            // there.
            SetupWebView();
        }

        /// <summary>
        /// An activity closed while still waiting for a connection stops listening, so the receiver
        /// does not keep it alive.
        /// </summary>
        protected override void OnDestroy()
        {
            if (_monitoringNetwork)
            {
                TearDownNetworkMonitoring();
            }
            base.OnDestroy();
        }

        /// <summary>
        /// `Begin` comes last so that every setting and both clients are in place before any page
        /// loads.
        /// </summary>
        private void SetupWebView()
        {
            _webView = FindViewById<Android.Webkit.WebView>(Resource.Id.webView);
            EnableDebugging();
            SetupJavascript();
            SetupLocalStorage();
            SetupDatabase();
            SetupGeolocation();
            SetupApplicationCache();
            SetupRenderingAndPlugins();
            SetupWrappers();
            Begin();
        }

        private void Begin()
        {
            if (NetworkConnectivity.IsConnected)
            {
                OpenWebApplication();
                return;
            }

            // Offline path: show the local waiting page, explain with toasts, and then listen for
            // the connection.
            ShowWaitingForNetworkConnectivity();
            ShowConnectivityToast();
            SetupNetworkMonitoring();
        }

        private void EnableDebugging()
        {
            var message = "Application is not debuggable.";
            // Only debuggable builds try to enable remote inspection of web content.
            if (ApplicationInfo.Flags.HasFlag(ApplicationInfoFlags.Debuggable))
            {
                try
                {
                    Android.Webkit.WebView.SetWebContentsDebuggingEnabled(true);
                    message = "Web view debugging enabled.";
                }
                catch (Exception)
                {
                    message = "Unable to enable web view debugging.";
                }
            }
            Android.Util.Log.Debug("XamarinStandalone", message);
        }

        private void ShowConnectivityToast()
        {
            Android.Widget.Toast.MakeText(this, "An active internet connection is required to use the application.", Android.Widget.ToastLength.Long).Show();
            // Both long toasts are queued, so the second appears after the first.
            Android.Widget.Toast.MakeText(this, "The application will automatically open when a connection has been established.", Android.Widget.ToastLength.Long).Show();
        }

        private void ShowWaitingForNetworkConnectivity()
        {
            // Loads a page bundled in the app's assets, which needs no network.
            _webView.LoadUrl("file:///android_asset/Connectivity.html");
        }

        private void SetupNetworkMonitoring()
        {
            // Subscribes before registering so the handler is in place for the first broadcast.
            _networkStateReceiver.ConnectionStatusChanged += ManageConnectivityChange;
            RegisterReceiver(_networkStateReceiver, new IntentFilter("android.net.conn.CONNECTIVITY_CHANGE"));
            _monitoringNetwork = true;
        }

        private void ManageConnectivityChange(object sender, EventArgs e)
        {
            // The broadcast also fires on disconnects and other changes, so the state is queried
            // again and those broadcasts are ignored.
            if (NetworkConnectivity.IsConnected)
            {
                Android.Widget.Toast.MakeText(this, "Connection established. Opening application.", Android.Widget.ToastLength.Long).Show();
                // Stops listening before opening so a later broadcast cannot open the application
                // a second time.
                TearDownNetworkMonitoring();
                OpenWebApplication();
            }
        }

        private void TearDownNetworkMonitoring()
        {
            _networkStateReceiver.ConnectionStatusChanged -= ManageConnectivityChange;
            UnregisterReceiver(_networkStateReceiver);
            _monitoringNetwork = false;
        }

        private void OpenWebApplication()
        {
            // With no name given, this is the factory's first registered entry, or its placeholder
            // when none is registered.
            var application = ApplicationFactory.CreateInstance();
            // The view must be attached before `Open`, which works on this `WebView`.
            application.WebView = _webView;
            application.Open();
        }

        private void SetupJavascript()
        {
            _webView.Settings.JavaScriptEnabled = true;
        }

        private void SetupLocalStorage()
        {
            _webView.Settings.DomStorageEnabled = true;
        }

        private void SetupDatabase()
        {
            _webView.Settings.DatabaseEnabled = true;
            // Databases go under the app's data directory, in a "databases" subfolder.
            _webView.Settings.DatabasePath = Application.Context.ApplicationInfo.DataDir + "/databases/";
        }

        private void SetupGeolocation()
        {
            _webView.Settings.SetGeolocationEnabled(true);
        }

        private void SetupApplicationCache()
        {
            _webView.Settings.SetAppCacheEnabled(true);
            // 1024 * 1024 * 8 = 8,388,608 bytes, that is 8 MiB.
            _webView.Settings.SetAppCacheMaxSize(1024 * 1024 * 8);
            // The cache path is built from the package name, giving /data/data/<package>/cache.
            _webView.Settings.SetAppCachePath("/data/data/" + Application.Context.PackageName + "/cache");
            _webView.Settings.AllowFileAccess = true;
            _webView.Settings.CacheMode = Android.Webkit.CacheModes.Default;
        }

        private void SetupRenderingAndPlugins()
        {
            _webView.Settings.SetPluginState(Android.Webkit.WebSettings.PluginState.On);
            _webView.Settings.SetRenderPriority(Android.Webkit.WebSettings.RenderPriority.High);
        }

        private void SetupWrappers()
        {
            // Both clients receive this activity so their toasts, dialogs and intents have a
            // context to run in.
            _webView.SetWebViewClient(new StandaloneWebViewClient(this));
            _webView.SetWebChromeClient(new StandaloneWebChromeClient(this));
        }
    }
}
