// The start, a stand-in for a phone: launches the app (with --offline, with no network), then reads device
// events from standard input, one a line, until its end.
using System;
using System.Linq;
using Android.Net;
using StandIn;

namespace DeviceProgram
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Device.Launch(typeof(XamarinStandaloneAndroid.MainActivity).Assembly, !args.Contains("--offline"));
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Trim().Split(' ', 2);
                switch (words[0])
                {
                    case "network":
                        Device.SetNetwork(ConnectivityType.Wifi, words[1] == "on");
                        break;
                    case "show":
                        Device.Show();
                        break;
                    case "":
                        break;
                    default:
                        Console.WriteLine("unknown: " + line);
                        break;
                }
            }
        }
    }
}
