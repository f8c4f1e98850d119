/*
 * A broadcast receiver that turns every broadcast it receives into a `ConnectionStatusChanged`
 * event with no sender and empty arguments. Subscribers must query network state themselves.
 */
using System;
using Android.Content;

namespace XamarinStandaloneAndroid
{
    [BroadcastReceiver]
    public class NetworkStateReceiver : BroadcastReceiver
    {
        public event EventHandler ConnectionStatusChanged;

        public override void OnReceive(Context context, Intent intent)
        {
            // Copies the delegate so a handler removed during the broadcast cannot leave a null to
            // invoke.
            var handler = ConnectionStatusChanged;
            handler?.Invoke(null, new EventArgs());
        }
    }
}
