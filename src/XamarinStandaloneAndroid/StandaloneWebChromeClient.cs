/*
 * A `WebChromeClient` that sends page console output to the debug log and raises a web database's
 * quota when it is exceeded. It also answers geolocation requests through an Allow/Deny dialog
 * shown on the supplied activity. The parameterless constructor leaves the activity null, while
 * the dialog builder needs it.
 */
using System;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Webkit;

namespace XamarinStandaloneAndroid
{
    public class StandaloneWebChromeClient : WebChromeClient
    {
        /// <summary>
        /// Null when the parameterless constructor is used.
        /// </summary>
        private Activity _activity;

        public StandaloneWebChromeClient() : base()
        {
        }

        public StandaloneWebChromeClient(Activity activity)
        {
            _activity = activity;
        }

        public override bool OnConsoleMessage(ConsoleMessage cm)
        {
            Log.Debug("XamarinStandalone", cm.Message() + " -- From line " + cm.LineNumber() + " of " + cm.SourceId());
            // Returning true marks the message as handled.
            return true;
        }

        public override void OnExceededDatabaseQuota(string url, string databaseIdentifier, long currentQuota, long estimatedSize, long totalUsedQuota, WebStorage.IQuotaUpdater quotaUpdater)
        {
            // The new quota is twice the estimate. For example, a 5 MB estimate grants 10 MB,
            // whatever the current quota is.
            quotaUpdater.UpdateQuota(estimatedSize * 2); // needed to avoid quota problem on Amazon Kindle Fire HD 7
        }

        public override void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback)
        {
            ShowGeolocationPermissionDialog(origin, callback);
        }

        private void ShowGeolocationPermissionDialog(string origin, GeolocationPermissions.ICallback callback)
        {
            EventHandler<DialogClickEventArgs> handler = (sender, e) =>
            {
                // Only the positive button, "Allow", grants access. Deny or any other button refuses
                // it.
                bool allowLocation = e.Which == (int)DialogButtonType.Positive;
                var message = (allowLocation ? "" : "not ") + "allowing use of device's location.";
                Log.Debug("XamarinStandalone", message);
                // The final false means the decision is not retained, so the origin is asked again
                // on its next request.
                callback.Invoke(origin, allowLocation, false);
            };

            var alert = new AlertDialog.Builder(_activity);
            alert.SetTitle("Share Location");
            alert.SetMessage("Do you want to share your location?");
            alert.SetPositiveButton("Allow", handler);
            alert.SetNegativeButton("Deny", handler);
            // Dismissing the dialog without pressing a button runs no handler, so the callback is
            // not invoked.
            alert.Create().Show();
        }
    }
}
