// Stand-in for Android.Net of the Android API: only the members the app calls.
using StandIn;

namespace Android.Net
{
    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1
    }

    public class ConnectivityManager
    {
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";

        public NetworkInfo GetNetworkInfo(ConnectivityType networkType)
        {
            // Never null in this stub, unlike Android, which returns null for a network type the
            // device does not support.
            return new NetworkInfo(Device.IsConnected(networkType));
        }
    }

    public class NetworkInfo
    {
        public NetworkInfo(bool connected)
        {
            IsConnected = connected;
        }

        public bool IsConnected { get; private set; }
    }

    public class Uri
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return _text;
        }
    }
}
