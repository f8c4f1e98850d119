/*
 * Builds a registry of web applications keyed by display name, filled in the static constructor
 * with only the entries whose compilation symbol is defined. Because the add methods are called
 * from this file, the `#define` above counts, so the Supervisor entry is always registered.
 * `CreateInstance` looks up an entry and calls its creator, which makes a new object each time. If
 * no entry matches, it returns one shared placeholder instead.
 */
#define SUPERVISOR

using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Shared
{
    public static class ApplicationFactory
    {
        /// <summary>
        /// Each creator builds a new instance per call, so no two callers share a registered
        /// application.
        /// </summary>
        private delegate WebApplication ApplicationCreator();
        private static readonly Dictionary<string, ApplicationCreator> ApplicationList;
        /// <summary>
        /// One object serves every failed lookup, so anything a caller sets on it, such as
        /// `WebView`, is seen by later failed lookups too.
        /// </summary>
        private static WebApplication _noApplication;

        static ApplicationFactory()
        {
            ApplicationList = new Dictionary<string, ApplicationCreator>();
            _noApplication = new WebApplication();

            // Each add method runs only if its symbol is defined; otherwise its call is compiled
            // away. With no symbol defined the list stays empty.
            addHos();
            addCoach();
            addLogbook();
            addMessaging();
            addSupervisor();
            addUserAgent();
        }

        public static bool CanCreateInstance()
        {
            return ApplicationList.Count != 0;
        }

        /// <summary>
        /// Matching follows the dictionary's default comparer, so it is case-sensitive and uses the
        /// display name as registered. For example, "Hours of Service" matches but "Hos" does not.
        /// </summary>
        public static bool CanCreateInstance(string name)
        {
            return ApplicationList.ContainsKey(name);
        }

        public static WebApplication CreateInstance()
        {
            if (!CanCreateInstance())
            {
                return _noApplication;
            }

            // Takes whichever entry the dictionary enumerates first. With one symbol defined, that
            // is the only entry.
            return ApplicationList.First().Value();
        }

        public static WebApplication CreateInstance(string name)
        {
            if (!CanCreateInstance(name))
            {
                return _noApplication;
            }

            return ApplicationList[name]();
        }

        /// <summary>
        /// The attribute keys on symbols defined where the call is made, which is this file's
        /// constructor.
        /// </summary>
        [Conditional("HOS")]
        private static void addHos()
        {
            ApplicationList.Add("Hours of Service", () => new Hos());
        }

        [Conditional("COACH")]
        private static void addCoach()
        {
            ApplicationList.Add("Coach", () => new Coach());
        }

        [Conditional("LOGBOOK")]
        private static void addLogbook()
        {
            ApplicationList.Add("Logbook", () => new Logbook());
        }

        [Conditional("MESSAGING")]
        private static void addMessaging()
        {
            ApplicationList.Add("Messaging", () => new Messaging());
        }

        [Conditional("SUPERVISOR")]
        private static void addSupervisor()
        {
            ApplicationList.Add("Supervisor", () => new Supervisor());
        }

        [Conditional("USERAGENT")]
        private static void addUserAgent()
        {
            ApplicationList.Add("UserAgent", () => new UserAgent());
        }
    }
}
