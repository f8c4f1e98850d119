// Stand-in for Android.OS, Android.Runtime, Android.Util, Android.Views and Android.Widget of the Android API:
// only the members the app calls; what a device would show or log is printed, one line each.
using Android.Content;
using StandIn;

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>Resource ids need no updating: the app has no library resources.</summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static void Debug(string tag, string msg)
        {
            Device.Print("log D/" + tag + ": " + msg);
        }

        public static void Warn(string tag, string msg)
        {
            Device.Print("log W/" + tag + ": " + msg);
        }
    }
}

namespace Android.Views
{
    public class View
    {
        public int Id { get; set; }
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Long
    }

    public class Toast
    {
        private readonly string _text;

        private Toast(string text)
        {
            _text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(text);
        }

        public void Show()
        {
            Device.Print("toast: " + _text);
        }
    }
}
