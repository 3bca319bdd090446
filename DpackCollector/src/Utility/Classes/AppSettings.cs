/*
 * Groups fixed settings as static read-only properties on nested structs: metafile age limits and
 * an application folder under the user's local application data.
 */
using System;
using System.IO;

namespace DpackCollector.Utility.Classes
{
    public struct AppSettings
    {
        public struct Metafile
        {
            private static int MAX_DAYS_OLD { get => 90; }
            private static int EXPIRES_AFTER_DAYS { get => 20; }
            /// <summary>
            /// Evaluates to 70 days, which is 90 minus 20.
            /// </summary>
            public static int IMMINENT_EXPIRATION_THRESHOLD { get => (MAX_DAYS_OLD - EXPIRES_AFTER_DAYS); }
            public static string DEFAULT_APP_URL { get => string.Empty; }
        }
        public struct InfoSettings
        {
            public static string APP_FOLDER_LOCATION { get => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GartaTro"); }
        }
    }
}
