/*
 * Drives the app end to end through the static Device: a test launches the MainLauncher activity
 * with or without Wi-Fi, feeds it events such as network changes, link clicks, console messages,
 * quota and location requests, and then asserts on the WebView's URL and settings and on the lines
 * collected in Device.Shown. Device.Launch resets that state first, so each launch starts with
 * apps installed and nothing shown. The last two tests call the app's factory and Coach directly,
 * without a launch.
 */
using System.Linq;
using Android.Net;
using Android.Webkit;
using Shared;
using StandIn;
using Xunit;

// The device's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace XamarinStandaloneAndroid.Tests
{
    /// <summary>Each job the app offers, launched through the device as the program launches it.</summary>
    public class JobTests
    {
        private const string Portal = "https://login.platform.fleet.example/?version=production";

        /// <summary>
        /// Finds the WebView by the app's Resource.Id.webView, which is registered only when a
        /// layout element's android:id ends in webView; otherwise this returns null.
        /// </summary>
        private static WebView Launch(bool connected)
        {
            return Device.Launch(typeof(MainActivity).Assembly, connected).FindViewById<WebView>(Resource.Id.webView);
        }

        [Fact]
        public void LaunchWhileConnectedOpensThePortalWithItsSettings()
        {
            var webView = Launch(true);

            Assert.Equal(Portal, webView.Url);
            Assert.EndsWith("Safari/537.36 XamarinStandalone/1.0.0.0 Supervisor", webView.Settings.UserAgentString);
            Assert.Single(Device.Shown, "load: " + Portal);
            Assert.Contains("log D/XamarinStandalone: Web view debugging enabled.", Device.Shown);
            var package = "/data/data/com.example.xamarinstandaloneandroid";
            // Values is sorted by key and holds only the settings that were set, so this exact
            // string also proves that UseWideViewPort, BuiltInZoomControls and SupportZoom were
            // never set; 8388608 is 8 × 1024 × 1024.
            Assert.Equal(
                "AllowFileAccess=True AppCacheEnabled=True AppCacheMaxSize=8388608 AppCachePath=" + package + "/cache CacheMode=Default "
                + "DatabaseEnabled=True DatabasePath=" + package + "/databases/ DomStorageEnabled=True GeolocationEnabled=True "
                + "JavaScriptEnabled=True PluginState=On RenderPriority=High",
                string.Join(" ", webView.Settings.Values.Where(v => v.Key != "UserAgentString").Select(v => v.Key + "=" + v.Value)));
        }

        [Fact]
        public void LaunchOfflineWaitsThenOpensThePortalOnceConnected()
        {
            var webView = Launch(false);

            Assert.Equal("file:///android_asset/Connectivity.html", webView.Url);
            Assert.Contains(Device.Shown, line => line.StartsWith("page: ") && line.Contains("internet connection is required"));
            Assert.Equal(2, Device.Shown.Count(line => line.StartsWith("toast: ")));

            // SetNetwork broadcasts even when nothing changes, so the app receives a connectivity
            // change with no network and must stay on the asset page.
            Device.SetNetwork(ConnectivityType.Wifi, false);
            Assert.Equal("file:///android_asset/Connectivity.html", webView.Url);

            // Mobile data counts as a connection too.
            Device.SetNetwork(ConnectivityType.Mobile, true);
            // Two broadcasts arrive while connected, yet the Single checks allow only one toast
            // and one portal load.
            Device.SetNetwork(ConnectivityType.Wifi, true);
            Assert.Equal(Portal, webView.Url);
            Assert.Single(Device.Shown, "toast: Connection established. Opening application.");
            Assert.Single(Device.Shown, "load: " + Portal);

            // Closed while still waiting, the activity stops listening.
            webView = Launch(false);
            Device.Close();
            Device.SetNetwork(ConnectivityType.Wifi, true);
            Assert.Equal("file:///android_asset/Connectivity.html", webView.Url);
            Assert.Equal("activity destroyed", Device.Shown.Last());
        }

        [Fact]
        public void LinksGoToDeviceAppsOrLoadInTheWebViewWhileConnected()
        {
            var webView = Launch(true);
            // Lines from the launch are skipped, so the expected list holds only what the clicks
            // and the network change print.
            var launched = Device.Shown.Count;

            Device.Click("tel:5551234");
            Device.Click("sms:5550000");
            Device.Click("mailto:ops@fleet.example");
            Device.AppsInstalled = false;
            Device.Click("tel:5551234");
            Device.Click("https://example.org/a");
            Device.SetNetwork(ConnectivityType.Wifi, false);
            // With Wi-Fi off, this link gets the connection toast and is not loaded, so Url stays
            // at /a; the disconnect itself adds no line.
            Device.Click("https://example.org/b");

            Assert.Equal("https://example.org/a", webView.Url);
            Assert.Equal(
                new[]
                {
                    "activity: android.intent.action.DIAL tel:5551234",
                    "activity: android.intent.action.SENDTO sms:5550000",
                    "activity: android.intent.action.SENDTO mailto:ops@fleet.example",
                    "toast: No application available to complete action.",
                    "log W/XamarinStandalone: No activity found to handle action [android.intent.action.DIAL].",
                    "load: https://example.org/a",
                    "toast: An active internet connection is required to complete the action."
                },
                Device.Shown.Skip(launched));
        }

        [Fact]
        public void PageConsoleMessagesAreLoggedWithLineAndSource()
        {
            Launch(true);
            Device.WriteConsole(7, "hello");
            Assert.Equal("log D/XamarinStandalone: hello -- From line 7 of " + Portal, Device.Shown.Last());
        }

        [Fact]
        public void DatabaseOverItsQuotaGetsTwiceTheEstimate()
        {
            Launch(true);
            // The quota is 0 after Launch; an estimate of 5000000 must come back through the
            // updater, which prints it, as 10000000.
            Device.ExceedDatabaseQuota(5000000);
            Assert.Equal("quota: 10000000", Device.Shown.Last());
        }

        [Fact]
        public void LocationIsSharedOnlyWhenAllowedAndNeverRemembered()
        {
            Launch(true);
            Device.Locate();
            Assert.Equal("dialog: Share Location: Do you want to share your location? [Allow] [Deny]", Device.Shown.Last());
            Device.Press("Deny");
            Assert.Equal("geolocation: https://login.platform.fleet.example/ allowed False, remembered False", Device.Shown.Last());
            // Press cleared the dialog before running its handler, so this Locate must show a new
            // one or Press throws.
            Device.Locate();
            Device.Press("Allow");
            Assert.Equal("geolocation: https://login.platform.fleet.example/ allowed True, remembered False", Device.Shown.Last());
        }

        [Fact]
        public void FactoryAnswersFromThePortalsWhoseSymbolsAreDefined()
        {
            Assert.IsType<Supervisor>(ApplicationFactory.CreateInstance());
            Assert.IsType<Supervisor>(ApplicationFactory.CreateInstance("Supervisor"));
            Assert.False(ApplicationFactory.CanCreateInstance("Hours of Service"));
            var unknown = ApplicationFactory.CreateInstance("Hours of Service");
            Assert.Equal(typeof(WebApplication), unknown.GetType());
            Assert.Equal("Contoso", unknown.Name);
        }

        [Fact]
        public void CoachAppendsItsAgentOnceThenTurnsZoomOff()
        {
            var webView = new WebView();
            var coach = new Coach { WebView = webView };
            // Assigning the same view again must not add the agent twice: the expected suffix
            // starts at Safari/537.36, so a doubled agent fails it.
            coach.WebView = webView;
            coach.Open();

            Assert.Equal("https://coach.fleet.example", webView.Url);
            Assert.EndsWith("Safari/537.36 XamarinStandalone/1.0.0.0 Coach", webView.Settings.UserAgentString);
            // The Values indexer throws for a key that was never set, so these checks prove Coach
            // set each one to false rather than leaving it unset.
            Assert.Equal(false, webView.Settings.Values["UseWideViewPort"]);
            Assert.Equal(false, webView.Settings.Values["BuiltInZoomControls"]);
            Assert.Equal(false, webView.Settings.Values["SupportZoom"]);
        }
    }
}
