// Stand-in for Android.Content and Android.Content.PM of the Android API: only the members the app calls.
using System;
using Android.Content.PM;
using StandIn;

namespace Android.Content
{
    public class Context
    {
        public const string ConnectivityService = "connectivity";

        public string PackageName { get { return Device.PackageName; } }

        public ApplicationInfo ApplicationInfo
        {
            get { return new ApplicationInfo(Device.Debuggable ? ApplicationInfoFlags.Debuggable : 0, "/data/data/" + PackageName); }
        }

        public object GetSystemService(string name)
        {
            // Any other service name gives null in this stub, unlike Android, which returns its
            // other system services; each call here makes a new manager.
            return name == ConnectivityService ? new Android.Net.ConnectivityManager() : null;
        }

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            Device.Receivers[receiver] = filter;
            // Always null in this stub, unlike Android, which returns the first sticky intent that
            // matches the filter.
            return null;
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            if (!Device.Receivers.Remove(receiver))
            {
                // Throws System.ArgumentException in this stub, where Android throws Java's
                // IllegalArgumentException.
                throw new ArgumentException("Receiver not registered: " + receiver);
            }
        }

        public void StartActivity(Intent intent)
        {
            if (!Device.AppsInstalled)
            {
                throw new ActivityNotFoundException("No Activity found to handle " + intent.Action + " " + intent.Data);
            }
            Device.Print("activity: " + intent.Action + " " + intent.Data);
        }
    }

    public class Intent
    {
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionSendto = "android.intent.action.SENDTO";

        public Intent(string action, Android.Net.Uri uri = null)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; private set; }
        public Android.Net.Uri Data { get; private set; }
    }

    public class IntentFilter
    {
        private readonly string _action;

        public IntentFilter(string action)
        {
            _action = action;
        }

        public bool HasAction(string action)
        {
            return _action == action;
        }
    }

    public abstract class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    public enum DialogButtonType
    {
        Negative = -2,
        Positive = -1
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; private set; }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ApplicationInfoFlags
    {
        Debuggable = 2
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024
    }

    public class ApplicationInfo
    {
        public ApplicationInfo(ApplicationInfoFlags flags, string dataDir)
        {
            Flags = flags;
            DataDir = dataDir;
        }

        public ApplicationInfoFlags Flags { get; private set; }
        public string DataDir { get; private set; }
    }
}
