/*
 * Reports whether the Wi-Fi or the mobile network is connected, queried fresh on every read. Other
 * network types are not checked. A missing connectivity service, or missing info for both types,
 * reads as offline.
 */
using Android.App;
using Android.Content;
using Android.Net;

namespace XamarinStandaloneAndroid
{
    public static class NetworkConnectivity
    {
        public static bool IsConnected
        {
            get
            {
                bool connected = false;

                var connectivity = Application.Context.GetSystemService(Context.ConnectivityService) as ConnectivityManager;
                if (connectivity != null)
                {
                    var wifi = connectivity.GetNetworkInfo(ConnectivityType.Wifi);
                    var mobile = connectivity.GetNetworkInfo(ConnectivityType.Mobile);

                    connected = (wifi != null && wifi.IsConnected) || (mobile != null && mobile.IsConnected);
                }
                
                return connected;
            }
        }
    }
}
