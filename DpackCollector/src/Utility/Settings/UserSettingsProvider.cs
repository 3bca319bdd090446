/*
 * Keeps user-level flags and the last-used folder on a single lazily created instance. It also
 * holds the static AppGuid, which both this class and CollectorSettingsProvider combine with the
 * app folder to locate user.config. AppGuid needs to be assigned before either path is built.
 */
using System.IO;
using static DpackCollector.Utility.Classes.AppSettings;

namespace DpackCollector.Utility.Settings
{
    public class UserSettingsProvider
    {
        private const string _userSettingsNodeName = "LiveOpticsUserSettings";
        private const string _rootNodeName = "LiveOpticsCollectionSettings";
        private const string _localSettingsNodeName = "LocalApplicationSettings";
        private const string _className = "CollectorSettingsProvider";
        private static UserSettingsProvider _userSettings;
        public static string AppGuid { get; set; }
        public bool EulaAccepted { get; set; }
        public bool IdentityAccepted { get; set; }
        public string PreviousFolder { get; set; }

        private UserSettingsProvider()
        {
            LoadSettings();
        }

        /// <summary>
        /// Created on the first call and returned on every later call.
        /// </summary>
        public static UserSettingsProvider GetInstance()
        {
            if (_userSettings == null)
            {
                _userSettings = new UserSettingsProvider();
            }
            return _userSettings;
        }

        private string _filePath
        {
            get
            {
                // Same user.config location that CollectorSettingsProvider uses.
                return Path.Combine(InfoSettings.APP_FOLDER_LOCATION, AppGuid, "user.config");
            }
        }

        private void LoadSettings()
        {
        }
    }
}
