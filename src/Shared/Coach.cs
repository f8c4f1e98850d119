/*
 * Coach web application. Configuring its view logs a debug line, applies the base configuration,
 * and then turns zoom off.
 */
using Android.Util;

namespace Shared
{
    public class Coach : WebApplication
    {
        public override string Name { get { return "Coach"; } }
        public override string Url { get { return "https://coach.fleet.example"; } }

        protected override void ConfigureWebView()
        {
            Log.Debug("XamarinStandalone", "Configuring " + Name + " web view.");

            // The base runs first so the zoom settings below are applied last and win.
            base.ConfigureWebView();
            DisableZoom();
        }

        private void DisableZoom()
        {
            WebView.Settings.UseWideViewPort = false;
            WebView.Settings.BuiltInZoomControls = false;
            WebView.Settings.SetSupportZoom(false);
        }
    }
}
