/*
 * Wraps an Android WebView: assigning a view appends an agent token built from the executing
 * assembly's version and the app name to its user agent, and Open loads the app URL into it.
 */
using Android.Webkit;
using Android.Util;
using System.Reflection;

namespace Shared {
	public class WebApplication {
		private WebView _webView;
		public virtual string Name { get { return "Contoso"; }}
		public virtual string Url {  get { return "http://www.contoso.example"; }}

        public WebView WebView {
            get { return _webView; }
            set {
                // Skipping null and the already-assigned view keeps the token from being appended
                // twice to one view.
                if (value != null && _webView != value) {
                    _webView = value;
                    ConfigureWebView();
                }
            }
        }

        public string AppAgent {
            get {
                var appname = string.Format("XamarinStandalone/{0}", AppVersion);

                return string.Format("{0} {1}", appname, Name);
            }
        }

        /// <summary>
        /// A WebView must be assigned first, or WebView.LoadUrl throws on null.
        /// </summary>
        public void Open () {
            WebView.LoadUrl(Url);
            Log.Debug("XamarinStandalone", "Opening " + Name + " application.");
        }

        protected virtual void ConfigureWebView () {
            var current = WebView.Settings.UserAgentString;
            // Appends to the existing string rather than replacing it, keeping the platform's
            // default user agent.
            WebView.Settings.UserAgentString = string.Format("{0} {1}", current, AppAgent);
        }

        /// <summary>
        /// Gets the app version.
        /// </summary>
        protected string AppVersion {
            get { return AssemblyVersion; }
        }

        private static string AssemblyVersion {
            get {
                var assemblyName = Assembly.GetExecutingAssembly().GetName();
                return assemblyName.Version.ToString() ;
            }
        }
    }
}
