/*
 * A `WebViewClient` that takes over every navigation. Tel, sms and mailto links go to other apps
 * through intents, other URLs load in the same view only while online, and offline navigation
 * shows a toast instead. The override always returns true, telling the WebView the load has been
 * handled.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.Util;
using Android.Webkit;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;

namespace XamarinStandaloneAndroid
{
    public class StandaloneWebViewClient : WebViewClient
    {
        /// <summary>
        /// Null when the parameterless constructor is used, and toasts and intents depend on it.
        /// </summary>
        private MainActivity _activity;
        private delegate void UriHandler(string url);
        /// <summary>
        /// Keys are scheme names compared case-sensitively, so "TEL:..." does not match "tel".
        /// </summary>
        private readonly Dictionary<string, UriHandler> UriHandlerList = new Dictionary<string, UriHandler>();

        public StandaloneWebViewClient() : base()
        {
        }

        public StandaloneWebViewClient(MainActivity activity)
        {
            _activity = activity;

            // `ActionDial` opens the dialer with the number filled in but does not place the call.
            UriHandlerList.Add("tel", (string url) => OpenApplication(url, Intent.ActionDial));
            UriHandlerList.Add("sms", (string url) => OpenApplication(url, Intent.ActionSendto));
            UriHandlerList.Add("mailto", (string url) => OpenApplication(url, Intent.ActionSendto));
        }

        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            // For "tel:5551234", `parts[0]` is "tel". A URL without a colon yields one part, the
            // whole string, which matches no key.
            var parts = url.Split(':');
            if (parts.Count() != 0 && UriHandlerList.ContainsKey(parts[0]))
            {
                UriHandlerList[parts[0]](url);
            }
            else if (NetworkConnectivity.IsConnected)
            {
                // Loads explicitly in this view instead of returning false, so the connectivity
                // check applies to every ordinary link.
                view.LoadUrl(url);
            }
            else
            {
                Toast.MakeText(_activity, "An active internet connection is required to complete the action.", ToastLength.Long).Show();
            }

            return true;
        }

        private void OpenApplication(string url, string action)
        {
            try
            {
                // If no installed app handles the action, `StartActivity` throws
                // `ActivityNotFoundException`, which is reported below with a toast and a warning.
                var intent = new Intent(action, Uri.Parse(url));
                _activity.StartActivity(intent);
            }
            catch (ActivityNotFoundException)
            {
                Toast.MakeText(_activity, "No application available to complete action.", ToastLength.Long).Show();
                Log.Warn("XamarinStandalone", "No activity found to handle action [" + action + "].");
            }
        }
    }
}
