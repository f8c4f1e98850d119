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
                var rest = words.Length > 1 ? words[1] : "";
                try
                {
                    switch (words[0])
                    {
                        case "network":
                            Device.SetNetwork(ConnectivityType.Wifi, rest == "on");
                            break;
                        case "show":
                            Device.Show();
                            break;
                        case "click":
                            Device.Click(rest);
                            break;
                        case "apps":
                            Device.AppsInstalled = rest == "on";
                            break;
                        case "console":
                            var console = rest.Split(' ', 2);
                            Device.WriteConsole(int.Parse(console[0]), console.Length > 1 ? console[1] : "");
                            break;
                        case "quota":
                            Device.ExceedDatabaseQuota(long.Parse(rest));
                            break;
                        case "locate":
                            Device.Locate();
                            break;
                        case "press":
                            Device.Press(rest);
                            break;
                        case "close":
                            Device.Close();
                            break;
                        case "":
                            break;
                        default:
                            Console.WriteLine("unknown: " + line);
                            break;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
        }
    }
}
