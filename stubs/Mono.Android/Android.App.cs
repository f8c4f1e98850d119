// Stand-in for Android.App of the Android API: only the members the app calls, doing the device's work plainly.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using StandIn;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public string Theme { get; set; }
        public string Icon { get; set; }
    }

    public class Application : Context
    {
        private static readonly Context _context = new Application();

        public static Context Context { get { return _context; } }
    }

    public class Activity : Context
    {
        private readonly Dictionary<int, View> _views = new Dictionary<int, View>();

        internal IEnumerable<View> Views { get { return _views.Values; } }

        internal void Create()
        {
            OnCreate(null);
        }

        internal void Destroy()
        {
            OnDestroy();
        }

        /// <summary>
        /// The empty base checks nothing in this stub, unlike Android, which throws
        /// SuperNotCalledException when an override of OnCreate does not call the base method.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Inflates Resources/layout/NAME.axml, NAME being the layout's name in the app's Resource.Layout.
        /// </summary>
        public void SetContentView(int layoutResID)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var layout = XDocument.Load(Device.AppFile("Resources", "layout", Device.ResourceName("Layout", layoutResID) + ".axml"));
            _views.Clear();
            foreach (var element in layout.Root.DescendantsAndSelf())
            {
                var type = typeof(View).Assembly.GetTypes().FirstOrDefault(t => t.Name == element.Name.LocalName && typeof(View).IsAssignableFrom(t))
                    ?? throw new InvalidOperationException("Error inflating class " + element.Name.LocalName);
                var view = (View)Activator.CreateInstance(type);
                var id = (string)element.Attribute(android + "id");
                if (id != null)
                {
                    view.Id = Device.ResourceId("Id", id.Substring(id.IndexOf('/') + 1));
                    _views[view.Id] = view;
                }
            }
        }

        public T FindViewById<T>(int id) where T : View
        {
            View view;
            return _views.TryGetValue(id, out view) ? (T)view : null;
        }
    }

    public class AlertDialog
    {
        private readonly List<Tuple<int, string, EventHandler<DialogClickEventArgs>>> _buttons = new List<Tuple<int, string, EventHandler<DialogClickEventArgs>>>();
        private string _title;
        private string _message;

        public void Show()
        {
            Device.Dialog = this;
            Device.Print("dialog: " + _title + ": " + _message + string.Concat(_buttons.Select(b => " [" + b.Item2 + "]")));
        }

        internal void Press(string label)
        {
            var button = _buttons.FirstOrDefault(b => b.Item2 == label) ?? throw new ArgumentException("No button " + label);
            Device.Dialog = null;
            button.Item3(this, new DialogClickEventArgs(button.Item1));
        }

        public class Builder
        {
            private readonly AlertDialog _dialog = new AlertDialog();

            /// <summary>
            /// The context is ignored in this stub, whereas Android's builder uses it for the
            /// dialog's theme.
            /// </summary>
            public Builder(Context context)
            {
            }

            public Builder SetTitle(string title)
            {
                _dialog._title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                _dialog._message = message;
                return this;
            }

            /// <summary>
            /// Each call adds another button in this stub, unlike Android, where a second positive
            /// button replaces the first.
            /// </summary>
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog._buttons.Add(Tuple.Create((int)DialogButtonType.Positive, text, handler));
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog._buttons.Add(Tuple.Create((int)DialogButtonType.Negative, text, handler));
                return this;
            }

            /// <summary>
            /// Returns the same dialog on every call in this stub, unlike Android, where each
            /// Create builds a new dialog.
            /// </summary>
            public AlertDialog Create()
            {
                return _dialog;
            }
        }
    }
}
