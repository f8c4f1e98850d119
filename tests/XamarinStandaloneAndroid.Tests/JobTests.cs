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
    /// <summary>Each job of shared/JOBS.md, launched through the device as the program launches it.</summary>
    public class JobTests
    {
        private const string Portal = "https://login.platform.fleet.example/?version=production";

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

            Device.SetNetwork(ConnectivityType.Wifi, false);
            Assert.Equal("file:///android_asset/Connectivity.html", webView.Url);

            // Mobile data counts as a connection too.
            Device.SetNetwork(ConnectivityType.Mobile, true);
            Device.SetNetwork(ConnectivityType.Wifi, true);
            Assert.Equal(Portal, webView.Url);
            Assert.Single(Device.Shown, "toast: Connection established. Opening application.");
            Assert.Single(Device.Shown, "load: " + Portal);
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
            coach.WebView = webView;
            coach.Open();

            Assert.Equal("https://coach.fleet.example", webView.Url);
            Assert.EndsWith("Safari/537.36 XamarinStandalone/1.0.0.0 Coach", webView.Settings.UserAgentString);
            Assert.Equal(false, webView.Settings.Values["UseWideViewPort"]);
            Assert.Equal(false, webView.Settings.Values["BuiltInZoomControls"]);
            Assert.Equal(false, webView.Settings.Values["SupportZoom"]);
        }
    }
}
