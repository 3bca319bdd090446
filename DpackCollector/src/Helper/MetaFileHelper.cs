/*
 * Reads the collector's metafile through TargetManager and exposes its settings as static, lazily
 * cached properties. SetMetaFileDetected must run first: it loads an external or the embedded
 * metafile and records success in MetaFileDetected. LaunchWebPortal, HandleMetaExpiration and
 * GetLogo check that flag before they use any metafile value. HandleMetaExpiration shuts the
 * application down when no metafile loaded, when the collector has expired, or when the user
 * declines the expiry warning. GetRequestedCollectionTypes turns the requested scan names into
 * CollectionType values.
 */
using DpackCollector.Controllers.Modals.QuitControllers;
using DpackCollector.Utility;
using DpackCollector.Utility.Classes;
using DpackCollector.Utility.Enums;
using DotNetPLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DpackCollector.Helper
{
    public sealed class MetaFileHelper : HelperBase
    {
        private static CollectionTypeHelper CollectionTypeInstance => CollectionTypeHelper.Instance;
        
        /// <summary>
        /// This stays false until SetMetaFileDetected succeeds, so code that runs earlier treats
        /// the metafile as absent.
        /// </summary>
        public static bool MetaFileDetected { get; private set; }
        
        /// <summary>
        /// Nothing in this class clears the cached fields, so a non-empty value, once stored, is
        /// kept for the rest of the run.
        /// </summary>
        private static string _appUrl;
        public static string AppUrl
        {
            get
            {
                // The value is read again while it is null or empty, so an empty app URL is
                // fetched anew on every access.
                if (string.IsNullOrEmpty(_appUrl))
                {
                    _appUrl = TargetManager.GetMetaFileAppUrl();
                }

                return _appUrl;
            }
        }

        private static string _versionNumber;
        public static string VersionNumber
        {
            get
            {
                if (string.IsNullOrEmpty(_versionNumber))
                {
                    _versionNumber = TargetManager.DllVersion;
                }

                return _versionNumber;
            }
        }

        private static string _ownerFirstName;
        public static string OwnerFirstName
        {
            get
            {
                // The name fields are checked only for null, so an empty string from the metafile
                // is cached and not fetched again.
                if (_ownerFirstName == null)
                {
                    _ownerFirstName = TargetManager.GetMetaEndUserFirstName();
                }

                return _ownerFirstName;
            }
        }

        private static string _ownerLastName;
        public static string OwnerLastName
        {
            get
            {
                if (_ownerLastName == null)
                {
                    _ownerLastName = TargetManager.GetMetaEndUserLastName();
                }

                return _ownerLastName;
            }
        }

        private static string _ownerCompanyName;
        public static string OwnerCompanyName
        {
            get
            {
                if (_ownerCompanyName == null)
                {
                    _ownerCompanyName = TargetManager.GetMetaEndUserCompany();
                }

                return _ownerCompanyName;
            }
        }

        private static string _requesterFirstName;
        public static string RequesterFirstName
        {
            get
            {
                if (_requesterFirstName == null)
                {
                    _requesterFirstName = TargetManager.GetMetaRequesterFirstName();
                }

                return _requesterFirstName;
            }
        }

        private static string _requesterLastName;
        public static string RequesterLastName
        {
            get
            {
                if (_requesterLastName == null)
                {
                    _requesterLastName = TargetManager.GetMetaRequesterLastName();
                }

                return _requesterLastName;
            }
        }

        private static string _requesterCompany;
        public static string RequesterCompany
        {
            get
            {
                // Unlike the other requester fields, an empty company is fetched again on every
                // access.
                if (string.IsNullOrEmpty(_requesterCompany))
                {
                    _requesterCompany = TargetManager.GetMetaRequesterCompany();
                }

                return _requesterCompany;
            }
        }

        private static string _requesterEmail;
        public static string RequesterEmail
        {
            get
            {
                if (_requesterEmail == null)
                {
                    _requesterEmail = TargetManager.GetMetaRequesterEmail();
                }

                return _requesterEmail;
            }
        }        

        private static string[] _requestedScans;

        public static string[] RequestedScans
        {
            get
            {
                // An empty array counts as unset, so the scan list is requested on each access
                // until a non-empty list comes back.
                if (_requestedScans == null || _requestedScans.Count() == 0)
                {
                    _requestedScans = TargetManager.GetMetaDefaultAssetTypes();
                }

                return _requestedScans;
            }
        }

        private static bool? _isOemRestricted;

        public static bool IsOemRestricted
        {
            get
            {
                // The value is fetched once; the nullable separates "not yet read" from false.
                if (!_isOemRestricted.HasValue)
                {
                    _isOemRestricted = TargetManager.GetMetaFileIsOemRestricted();
                }

                return _isOemRestricted.Value;
            }
        }

        private static bool? _isLogoInMeta;

        public static bool IsLogoInMeta
        {
            get
            {
                if (!_isLogoInMeta.HasValue)
                {
                    _isLogoInMeta = TargetManager.IsLogoInMetaFile();
                }

                return _isLogoInMeta.Value;
            }
        }

        private MetaFileHelper() { }

        public static void LaunchWebPortal()
        {
            var destination = AppSettings.Metafile.DEFAULT_APP_URL;
            // The default URL is used unless a metafile loaded and supplies a non-empty app URL.
            if (MetaFileDetected && !string.IsNullOrEmpty(AppUrl))
            {
                destination = AppUrl;
            }
            Launcher.LaunchBrowser(destination);
        }

        public static void SetMetaFileDetected()
        {
            // Load override metafile from command argurment
            if (CommandLineArgsHelper.Options.HasFlag(CommandLineOptions.DPACK_WIN_EXTERNAL_META_FILE) && !string.IsNullOrWhiteSpace(CommandLineArgsHelper.MetaFileOverride))
            {
                // The external file is used only when the option flag is set and a non-blank path
                // was given. Otherwise the embedded metadata is loaded, even if the flag alone is
                // set.
                MetaFileDetected = TargetManager.LoadMetaFromFile(CommandLineArgsHelper.MetaFileOverride);
            }
            // Load Embedded Binary Metafile
            else
            {
                MetaFileDetected = TargetManager.InitializeEmbeddedMetaData();
            }
        }

        /// <summary>
        /// Returns true when no metafile loaded, the collector has expired or the user declined to
        /// continue past the expiry warning.
        /// </summary>
        public static bool HandleMetaExpiration()
        {
            // In this WPF mode, the application ends only when Shutdown is called explicitly, not
            // when one of the modal windows below closes.
            Application.Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;

            // Get Expiration
            if (MetaFileDetected)
            {
                var expiration = TargetManager.GetMetaClientCertExpirationDate();
                LoggerHelper.Log(LogSeverity.Info, $"METAFILE EXPIRATION:: Today is {DateTime.Now.ToString("MM-dd-yyyy")}, this collector's metafile is set to expire on {expiration.Date.ToString("MM-dd-yyyy")}.");

                // The comparison is against today's date at midnight, so a collector that expires
                // today is not yet treated as expired and goes on to the imminent-expiration
                // check.
                if (expiration < DateTime.Now.Date)  // Expired
                {
                    LoggerHelper.Log(LogSeverity.Info, $"METAFILE EXPIRATION:: This collector has expired.");
                    var expiredModal = new ExpiredOrObsoleteCollectorController();
                    // The expired notice is shown before ShutdownApplication is called, so the
                    // user sees it before the app is asked to close.
                    expiredModal.OpenModal();
                    AppRunner.ShutdownApplication(ExitCodes.EXPIRED_OR_OBSOLETE_COLLECTOR);
                    return true;
                }
                else if (expiration <= DateTime.UtcNow.Date.AddDays(AppSettings.Metafile.IMMINENT_EXPIRATION_THRESHOLD))    // Near Expire
                {
                    LoggerHelper.Log(LogSeverity.Info, $"METAFILE EXPIRATION:: This collector's expiration is less than {AppSettings.Metafile.IMMINENT_EXPIRATION_THRESHOLD} days away.");
                    var imminentModal = new ImminentCollectorExpirationController();
                    var expirationChoice = imminentModal.ShowExpirationWarningModal();
                    if (!expirationChoice)    // Choose to cancel due to expiration
                    {
                        LoggerHelper.Log(LogSeverity.Info, $"METAFILE EXPIRATION:: The user has decided to exit the application.");
                        AppRunner.ShutdownApplication(ExitCodes.IMMINENT_COLLECTOR_EXPIRATION);
                        return true;
                    }
                    LoggerHelper.Log(LogSeverity.Info, $"METAFILE EXPIRATION:: The user has decided to continue with this collector.");
                }
            }
            else    // Failed to load metafile
            {
                LoggerHelper.Log(LogSeverity.Info, $"METAFILE EXPIRATION:: No Metafile was detected.");
                // DisplayErrorMessage does not shut down; ShutdownApplication is called next with
                // its own exit code.
                AppRunner.DisplayErrorMessage(Strings.GetString(Strings.StringIndex.Error_NoMetaFile_Title), Strings.GetString(Strings.StringIndex.Error_NoMetaFile_Body));
                // When no metafile loaded, the exit code is APP_CLOSED rather than an expiry code.
                AppRunner.ShutdownApplication(ExitCodes.APP_CLOSED);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true with the metafile logo only when a metafile loaded, the metafile reports a
        /// logo, and the logo bytes are not empty.
        /// </summary>
        public static bool GetLogo(out ImageSource logo)
        {
            // If we can retrieve it from metafile, return it. Return true to show logo.
            if (MetaFileDetected && IsLogoInMeta)
            {
                var logoBytes = TargetManager.GetMetaLogoImage();

                // A null or empty byte array falls through to the packaged default image.
                if (logoBytes != null && logoBytes.Length > 0)
                {
                    logo = ImageHelper.ConvertByteArrayToImageSource(logoBytes);
                    return true;
                }
            }

            // Else grab resource and return it. Return false to not show logo.
            logo = new BitmapImage(new Uri("pack://application:,,,/DpackCollector;component/Resources/BribeLixLogo.png"));
            // On this path logo is still assigned the packaged image, so it is never left unset.
            return false;
        }

        public static List<CollectionType> GetRequestedCollectionTypes()
        {
            var defaultAssetTypes = RequestedScans;
            // A null first element is taken to mean that no scans were requested, even if later
            // entries exist.
            if (defaultAssetTypes.Length < 1 || defaultAssetTypes[0] == null)
            {
                return new List<CollectionType>();
            }

            var retVal = new List<CollectionType>();

            foreach (var type in defaultAssetTypes)
            {
                // Names that CollectionTypeHelper rejects are skipped. For example, ["A",
                // "unknown"] yields one entry if only "A" is valid.
                if (CollectionTypeInstance.IsValid(type))
                {
                    retVal.Add(CollectionTypeInstance.Parse(type));
                }
            }
            return retVal;
        }
    }
}
