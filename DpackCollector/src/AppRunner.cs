using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using DotNetPLog;
using DpackCollector.Controllers;
using DpackCollector.Controllers.Modals.ErrorControllers;
using DpackCollector.Controllers.Modals.QuitControllers;
using DpackCollector.Controllers.Windows;
using DpackCollector.Helper;
using DpackCollector.Models.ViewModels.Entities;
using DpackCollector.Properties;
using DpackCollector.Utility.Classes;
using DpackCollector.Utility.Enums;
using DpackCollector.Utility.Helper;
using DpackCollector.Utility.Settings;

#pragma warning disable RECS0146 // Member hides static member from outer class

namespace DpackCollector
{
    /// <summary>
    /// This class drives all logic flow in this application. Most classes should use this class
    /// as an interface to any other classes (i.e. controllers, models, views, etc.).
    /// </summary>
    public static class AppRunner
    {
        // If null, controller currently not active
        private static WelcomeController _welcomeController;
        private static IntroductionController _introductionController;
        private static MainMenuController _mainMenuController;
        private static PleaseWaitControlller _pleaseWaitController;
        private static StopCollectorController _stopCollectorController;

        private static TargetManager _targetManager;

        // Static stack containing currently active windows.
        private static Stack<Window> _windowStack;

        private static CollectionCategoryHelper CollectionCategoryInstance
        {
            get
            {
                #pragma warning disable RECS0119 // Type is generic and should be parameterized
                return SingeltonBase<CollectionCategoryHelper>.Instance;
                #pragma warning restore RECS0119 // Type is generic and should be parameterized
            }
        }

        private static CollectionTypeHelper CollectionTypeInstance{
            get
            {
                #pragma warning disable RECS0119 // Type is generic and should be parameterized
                return SingeltonBase<CollectionTypeHelper>.Instance;
                #pragma warning restore RECS0119 // Type is generic and should be parameterized
            }
        }

        public static List<CollectionType> EnableCollectionType { get; set; }

        #region General Properties

        /// <summary>
        /// Determines if the apps EULA has been accepted.
        /// </summary>
        public static bool EulaAccepted { get; set; }

        /// <summary>
        /// Determines if the user confrimed they requested a collection.
        /// </summary>
        public static bool IdentityConfirm { get; set; }
        /// <summary>
        ///  Hide optic Prime saved config used for testing purpose, set the value to true in config file to hide the saved configuration of optic prime
        /// </summary>
        public static bool HideOpticPrimeSavedConfig { get; set; }
        /// <summary>
        /// Gets a value indicating whether this instance is collecting.
        /// </summary>
        /// <value><c>true</c> if this instance is collecting; otherwise, <c>false</c>.</value>
        public static bool IsCollecting { get; set; }
        
        /// <summary>
        /// Allows special error messages to show up if a non-threaded collection has occurred
        /// </summary>
        public static string CollectionError { get; set; }

        /// <summary>
        /// A collection of custom settings for this instance
        /// </summary>
        /// <value>The settings.</value>
        public static CollectorSettings Settings { get; set; }

        /// <summary>
        /// The timestamp for the beginning of the collection process
        /// </summary>
        /// <value>The start time.</value>
        public static DateTime StartTime { get; set; }

        /// <summary>
        /// A property indicating whether or not web service connection was successful.
        /// </summary>
        public static bool WebServiceConnected { get; set; }

        /// <summary>
        /// A property indicating whether or not web service connection failed.
        /// </summary>
        public static bool WebServiceFailed { get; set; }

        public static string WebServiceFailedMsgTitle { get; set; }

        public static string WebServiceFailedMsgBody { get; set; }

        public static bool CollectorRunCancelledByUser { get; set; }

        public static Dictionary<IntPtr, DiskViewModel> DisksViaConfig { get; set; }

        #endregion

        #region General Methods

        /// <summary>
        /// This method handles initializing the application, using args and Task Monitor.
        /// </summary>
        /// <param name="args"></param>
        public static void InitializeApplicationWithArgs (string [] args) 
        {
            // Parse command line arguments
            CommandLineArgsHelper.ParseArgs (args);

            // Perform initial location check before proceeding
            CollectorLocationChecks ();

            // Standard Initialization
            InitializeApplication ();
        }

        /// <summary>
        /// This method handles basic needed initialization before proceeding.
        /// </summary>
        public static void InitializeApplication () 
        {
            // This must run before anything that calls Invoke, BeginInvoke or ShutdownApplication,
            // because all of them dereference _app.
            _app = (App) Application.Current;
            _targetManager = TargetManager.Instance;
            Settings = new CollectorSettings ();

            // Registered before Strings and the meta file are read, so failures during the rest of
            // startup are also logged and end in a shutdown.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            // Add all test flags
            foreach (string flag in CommandLineArgsHelper.TestFlags) 
            {
                _targetManager.SetTestFlag (flag);    
            }

            // Initialize Strings object to obtain Project Info
            Strings.Initialize ();

            // Override language if '/language' flag detected in .exe path
            LanguageHelper.SetOverrideLanguage ();

            // Check if previous config saved for user to re-run, unless "don't show again" hid it
            Settings.SavedConfigDetected = _targetManager.ReadPreviousConfigFile (
                CommandLineArgsHelper.Options.HasFlag (CommandLineOptions.DPACK_WIN_READ_CONFIG_FROM_STDIN)) != null
                && !DpackCollector.Properties.Settings.Default.IgnoredPreviousConfig;

            // Check for meta file existence and assign property
            MetaFileHelper.SetMetaFileDetected ();

            // Check and close Dpack and COS EXE if expired
            var exit = MetaFileHelper.HandleMetaExpiration ();

            // Proceed if we don't expire
            if (exit == false)
            {
                // If the /automate flag exists, run in automated mode
                if (CommandLineArgsHelper.Options.HasFlag (CommandLineOptions.DPACK_WIN_AUTOMATE)) 
                {
                    // Clearing the flag first means any later pass through InitializeApplication
                    // or ProceedToMainMenu in this process does not start automated mode a second
                    // time.
                    CommandLineArgsHelper.Options &= ~CommandLineOptions.DPACK_WIN_AUTOMATE;
                    // Automated mode skips the welcome and introduction windows entirely and goes
                    // straight to the main menu and the OpticalPrime collection.
                    RunInAutomatedMode ();
                    return;
                }

                // Otherwise, proceed as usual
                ProceedToWelcomePhase ();
            }
        }

        private static void CollectorLocationChecks () 
        {
            // The order matters. The working directory may be changed first, and only then is its
            // writability tested, so the write check applies to the folder the user picked.
            CheckCurrentDirectory ();
            CheckWrittingCapabilities ();
            CheckApplicationGUID ();
            CheckAppDataFolder ();
        }

        private static void CheckCurrentDirectory () 
        {
            // If collector launches from Windows\System32 it will cause issues with SIOKIT and Archive. Therefore, a new path is selected
            string currDir = Environment.CurrentDirectory;
            // This is an exact, case-sensitive string comparison. A different casing or a trailing
            // separator on the same folder is not caught.
            if(currDir == @"C:\Windows\System32"){
                DisplayErrorMessage("Unable to run properly", "Please select a working directory...");
                string folder = UtilityHelper.OpenFolderDialog(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                if(Directory.Exists(folder)){
                    Environment.CurrentDirectory = folder;
                }else{
                    // The process exits here, so no later location check or start step runs.
                    DisplayErrorMessage("Invalid", "Invalid path. Closing application...");
                    Environment.Exit(0);
                }
            }
        }

        private static void CheckWrittingCapabilities () 
        {
            // Logger doesn't exist yet, we can't log to file here
            try { 
                // A file is created and deleted only to prove the working directory is writable.
                // Any exception here, of whatever kind, is treated as "not writable", and the
                // application shuts down.
                File.Create(Environment.CurrentDirectory + @"\temp.txt").Close();
                File.Delete(Environment.CurrentDirectory + @"\temp.txt");
            } catch {
                // The process exits here, so the GUID and app-data checks and the rest of the
                // start do not run.
                DisplayErrorMessage("Invalid", "Path not writable. Closing application...");
                Environment.Exit(0);
            }
        }
        
        private static void CheckApplicationGUID () 
        {
            // Create unique GUID based on file path if not already created
            string location = Assembly.GetExecutingAssembly().Location ?? "fill";
            var hash = SHA256.Create();
            
            byte [] data = hash.ComputeHash (Encoding.UTF8.GetBytes (location));
            // Base64 output may contain '/', '+' and '='. These are replaced with 'x' so the hash
            // can be used as a folder name. Because different characters map to the same 'x', the
            // result is a fixed 44-character name, not a reversible encoding. The same executable
            // path always yields the same name.
            string appGuid = Convert.ToBase64String (data).Replace ('/', 'x').Replace ('+', 'x').Replace ('=', 'x');

            // Set the app guid...
            UserSettingsProvider.AppGuid = appGuid;

            // ...and create the personal folder
            string personalDir = Path.Combine (AppSettings.InfoSettings.APP_FOLDER_LOCATION, UserSettingsProvider.AppGuid);
            // The personal folder is created under APP_FOLDER_LOCATION. In CollectorLocationChecks
            // this runs before CheckAppDataFolder, so CreateDirectory here also creates the parent
            // folder when it does not exist yet.
            if (!Directory.Exists (personalDir))
            {
                Directory.CreateDirectory (personalDir);
            }
        }

        private static void CheckAppDataFolder () 
        {
            string appFolder = AppSettings.InfoSettings.APP_FOLDER_LOCATION;
            if (!Directory.Exists (appFolder))
            {
                Directory.CreateDirectory (appFolder);
            }
        }

        /// <summary>
        /// Logs the user information and opens the Welcome window.
        /// </summary>
        private static void ProceedToWelcomePhase ()
        {

            LogUserInfo ();
            
            // Startup application and show Welcome to DPACK screen
            _welcomeController = new WelcomeController ();
            _welcomeController.OpenWindow ();
            
        }

        /// <summary>
        /// Logs the user information from the meta file.
        /// </summary>
        private static void LogUserInfo ()
        {
            // Get logged in user information
            var ownerFirstName = MetaFileHelper.OwnerFirstName;
            var ownerLastName = MetaFileHelper.OwnerLastName;
            var ownerCompanyName = MetaFileHelper.OwnerCompanyName;
            LoggerHelper.Log (LogSeverity.Info, $"Owner First Name: {ownerFirstName} --- Owner Last Name: {ownerLastName} --- Owner Company: {ownerCompanyName}");

            // The requester block is logged only when the target manager reports a non-empty
            // requester first name.
            var requesterFirstName = _targetManager.GetMetaRequesterFirstName ();
            if (!String.IsNullOrEmpty (requesterFirstName))
            {
                // As in the owner block, the local names are shifted against the properties they
                // read. The log labels follow the local names, not the property names.
                var requesterLastName = MetaFileHelper.RequesterFirstName;
                var requesterCompany = MetaFileHelper.RequesterLastName;
                var requesterEmail = MetaFileHelper.RequesterEmail;
                LoggerHelper.Log (LogSeverity.Info, $"Requester First Name: {requesterFirstName} --- Requester Last Name: {requesterLastName} --- Requester Company: {requesterCompany} --- Requester Email: {requesterEmail}");
            }
        }

        /// <summary>
        /// This callback occurs inside the DpackCollector.Controllers.WelcomeWindowController.
        /// </summary>
        public static void ProceedToIntroductionPhase ()
        {
            _welcomeController.CloseWindow();
            _welcomeController = null;

            var settings = DpackCollector.Properties.Settings.Default;
            EulaAccepted = settings.EulaAccepted;
            IdentityConfirm = settings.IdentityAccepted;

            // The introduction window is shown when the EULA has not been accepted, or when a meta
            // file exists and identity has not been confirmed. Otherwise the user goes straight to
            // the main menu.
            if (EulaAccepted == false || (MetaFileHelper.MetaFileDetected && IdentityConfirm == false))
            {
                _introductionController = new IntroductionController ();
                _introductionController.OpenWindow ();
            }
            else
            {
                ProceedToMainMenu();
            }
        }

        /// <summary>
        /// Procedes to MainMenu window.
        /// </summary>
        public static void ProceedToMainMenu ()
        {
            // Can be null, for example when the introduction phase was skipped or in automated
            // mode.
            if (_introductionController != null) 
            {
                _introductionController.CloseWindow ();
                _introductionController = null;
            }
            

            InitializeTargetManager ();

            // An OEM-restricted meta file disables both the DPS and the storage categories.
            bool oemRestricted = MetaFileHelper.IsOemRestricted;
            CollectionCategoryInstance.EnableDps = !oemRestricted;
            CollectionCategoryInstance.EnableStorage = !oemRestricted;
            CollectionTypeInstance.RequestedScans = MetaFileHelper.GetRequestedCollectionTypes();

            // In case user tried to upload before and went back to the main menu, the OutputOption still saves 
            // The value will then be stored in TargetManager.DataUploaderHelper.OutputOption, and cause program to be in NullReferenceException error
            // when calling TargetManager.EnterTargetData() function
            Settings.OutputOption = CollectorRunOutputOptions.None;

            _mainMenuController = new MainMenuController ();


            // In automatic mode the collection-type choice is hidden, because RunInAutomatedMode
            // picks OpticalPrime itself.
            if(Settings.CollectorMode == CollectorMode.Automatic) {
                _mainMenuController.HideCollectionType();
            }

            _mainMenuController.OpenWindow ();
        }

        /// <summary>
        /// Initializations the target manager.
        /// </summary>
        public static void InitializeTargetManager () 
        {
            _targetManager.LogInfo ("Initializing Target Manager.");
            _targetManager.InitializeTargetManager (
                CommandLineArgsHelper.Options, 
                CommandLineArgsHelper.WmiTargetsFile, CommandLineArgsHelper.SshTargetsFile);
        }

        /// <summary>
        /// Shuts down the application after assuring the user wants to quit.
        /// </summary>
        /// <param name="exitCode">Exit code.</param>
        public static bool ShutdownApplication (ExitCodes exitCode)
        {
            // Some exit codes get extra handling before the common shutdown path.
            // UNHANDLED_EXCEPTION requests Shutdown(1) here, but the method still continues and
            // later requests Shutdown(0) as well.
            switch (exitCode) 
            {
            case ExitCodes.IDENTITY_NOT_CONFIRMED:
            case ExitCodes.EXPIRED_OR_OBSOLETE_COLLECTOR:
            case ExitCodes.IMMINENT_COLLECTOR_EXPIRATION:
                MetaFileHelper.LaunchWebPortal ();
                break;
            case ExitCodes.COLLECTOR_RUN_CANCELLED:
                if (_pleaseWaitController != null) 
                {
                    _pleaseWaitController.CloseModal ();
                }
                break;
            case ExitCodes.UNHANDLED_EXCEPTION:
                _app.Shutdown (1);
                break;
            }

            // While a collection is running, the user must confirm. Returning false leaves the
            // application running and tells the caller the close was refused.
            if (IsCollecting)
            {
                // Collector is actively running. Alert user that collection will be corrupt.
                _targetManager.LogInfo ("User attempting to close application while Collector Run in progress.");

                CollectorRunCancelledByUser = false;

                bool ExitApplication = false;
                var controller = new StopCollectorController (exitCode);

                _targetManager.LogInfo("Prompting user to quit application or continue running the Collector (i.e. the user clicked 'Cancel').");
                ExitApplication = controller.ShowWarning ();

                if (ExitApplication == false)
                {
                    _targetManager.LogInfo ("User decided to continue the Collector Run.");
                    return false;
                }

                _targetManager.LogInfo("User decided to quit the application.");
                CollectorRunCancelledByUser = true;

                // The cancel call depends on the run type. OpticalPrime and performance runs
                // cancel the whole run, uploads cancel the uploader, and everything else cancels
                // package creation.
                if ((Settings.CurrentCollectionType == CollectionType.OpticalPrime) || Settings.WithPerformanceCollection)
                {
                    _targetManager.CancelCollectorRun();
                }
                else
                {
                    if (Settings.OutputOption == CollectorRunOutputOptions.UploadNow || Settings.OutputOption == CollectorRunOutputOptions.UploadKit) {
                        _targetManager.CancelUpload ();
                    } else {
                        _targetManager.CancelSiokit ();
                    }
                }

                _pleaseWaitController = new PleaseWaitControlller();

                _targetManager.LogInfo ("Displaying a 'Please wait' modal while the Collector shuts down and the IOKIT file is created.");
                // The "please wait" modal stays open until CollectionDone closes it.
                _pleaseWaitController.OpenModal ();                
            }

            // Shutdown is requested first, then the main window is hidden, and only then does the
            // method block until the target manager has stopped. Hiding before the wait keeps the
            // main window from looking frozen while shutdown runs.
            TargetManager.Instance.ShutdownTargetManager ();

            if (_mainMenuController != null) {
                _mainMenuController.Hide ();
            }

            // This blocks the calling thread. If called on the UI thread, dispatcher work queued
            // by the target manager cannot run until this returns.
            TargetManager.Instance.WaitUntilTargetManagerIsShutdown ();

            _app.Shutdown (0);

            return true;
        }

        /// <summary>
        /// Shows a modal error message.
        /// Used by native TaskMonitor to transfer data generated from an unhandled exception into manageable form with which to display
        /// for the user.
        /// </summary>
        /// <param name="title">Title.</param>
        /// <param name="body">Body.</param>
        public static void ShowUnhandledExceptionModal (string title, string body) 
        {
            //Dpack has one spawned C++ thread running which may crash, here we use a special function to get the crash info from that thread
            DotNetPLog.DotNetPLog.DumpCppStack();

            // Log exception
            _targetManager.LogError("Unhandled Exception occurred.");
            _targetManager.LogError(String.Format("Title: {0}", title));
            _targetManager.LogError(String.Format("Body: {0}", body));

            // This is queued on the UI thread because the caller may be a native or background
            // thread. The error dialog is modal, so shutdown begins only after the user dismisses
            // it.
            BeginInvoke (() => {
                DisplayErrorMessage (title, body);
                AppRunner.ShutdownApplication(ExitCodes.UNHANDLED_EXCEPTION);
            });
        }

        /// <summary>
        /// Invoke the specified action on the UI thread.
        /// </summary>
        /// <param name="action">Action.</param>
        public static void Invoke (Action action) 
        {
            // When already on the UI thread, the action runs directly. Waiting on the dispatcher
            // from its own thread would deadlock.
            if (Thread.CurrentThread == _app.Dispatcher.Thread) {
                action ();
            } else {
                // The finally block signals the wait handle even if the action throws, so the
                // calling thread is never left blocked. The exception itself surfaces on the
                // dispatcher, not in the caller.
                var wait = new AutoResetEvent(false);
                BeginInvoke(() =>
                {
                    try {
                        action();
                    } finally {
                        wait.Set();
                    }
                });
                // This blocks the calling background thread until the UI thread has run the
                // action.
                wait.WaitOne();
            }
        }

        /// <summary>
        /// Begin an invoke of the specified action on the UI thread. 
        /// </summary>
        /// <param name="action">Action.</param>
        public static void BeginInvoke (Action action) 
        {
            // Fire-and-forget. Exceptions raised by the action surface on the dispatcher, not in
            // the caller.
            _app.Dispatcher.BeginInvoke (action);
        }

        #endregion

        #region Event Handling Methods

        /// <summary>
        /// Handle a unhandled exception.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private static void CurrentDomain_UnhandledException (object sender, UnhandledExceptionEventArgs e) 
        {
            //Dpack has one spawned C++ thread running which may crash, here we use a special function to get the crash info from that thread
            DotNetPLog.DotNetPLog.DumpCppStack();

            // ExceptionObject can be something other than Exception, for example a non-CLS
            // exception. In that case nothing is logged or shown, and no shutdown is requested
            // from here.
            if (e.ExceptionObject != null && e.ExceptionObject is Exception) 
            {
                var exception = (Exception) e.ExceptionObject;

                _targetManager.LogError (string.Format("Unhandled domain exception of type {0}. {1}\n{2}", exception.GetType ().Name, exception.Message, exception.StackTrace));

                // The message box is owned by the top window of the stack, or has no owner when
                // the stack is empty.
                MessageBox.Show(AppRunner.GetCurrentlyActiveWindow(), 
                                "The DPACK collector has encountered an error.", 
                                "Error", MessageBoxButton.OK);

                AppRunner.ShutdownApplication(ExitCodes.UNHANDLED_EXCEPTION);
            }
        }

        /// <summary>
        /// Run from saved configuration.
        /// </summary>
        public static void RunFromSavedConfig () 
        {
            _targetManager.LogInfo("While in INTERACTIVE mode, user chose to use saved configuration.");
            Settings.CollectorMode = CollectorMode.PreConfig;
            PreviousConfigurationRun ();
            // DisableNonSelectedTabs must run before the server connection starts, so the user
            // cannot switch tabs during a saved-config run.
            _targetManager.SelectServersStepController.InitializeServerFromConfigConnectionProcess();
        }

        #endregion

        #region Collector Process Methods

        /// <summary>
        /// Runs in automated mode.
        /// </summary>
        static void RunInAutomatedMode () {

            _targetManager.LogInfo("Running in AUTOMATED mode.");
            Settings.CollectorMode = CollectorMode.Automatic;
            
            ProceedToMainMenu ();

            // Order matters. The main menu must exist before BeginCollectorProcess, and tabs are
            // disabled before server discovery begins.
            ProceedToCollectionProcess (CollectionType.OpticalPrime);

            // Start capture process
            PreviousConfigurationRun ();
            _targetManager.SelectServersStepController.InitializeServerForAutomateProcess ();
        }

        /// <summary>
        /// Runs optic Prime from a SAVED Configuration.
        /// </summary>
        static void PreviousConfigurationRun () 
        {
            // The user will have already selected the Collection Type OpticPrime,
            // One this screen, but the other tabs need to be disabled
            DisableNonSelectedTabs ();
        }

        /// <summary>
        /// Starts the capture.
        /// </summary>
        public static void StartCapture () 
        {
            if (_introductionController != null) 
            {
                _introductionController.CloseWindow ();
                _introductionController = null;
            }

            // In PreConfig mode nothing happens here, because the capture is driven from the saved
            // configuration path instead.
            if (Settings.CollectorMode != CollectorMode.PreConfig) {
                // Starting a fresh, non-saved run clears the "ignored previous config" flag and
                // saves it immediately.
                DpackCollector.Properties.Settings.Default.IgnoredPreviousConfig = false;
                DpackCollector.Properties.Settings.Default.Save ();

                // True if case where #UploadNow button was clicked
                bool startProcess = Settings.OutputOption == CollectorRunOutputOptions.UploadNow;
                DisableNonSelectedTabs ();
                // The first argument is true only for UploadNow, meaning the data is processed and
                // sent as soon as capture ends.
                _targetManager.StartCapture (startProcess, true, Settings.Duration);
            }
        }

        /// <summary>
        /// Gets the name of the collector run.
        /// </summary>
        /// <returns>The collector run name.</returns>
        public static string GetCollectorRunName () 
        {
            return _targetManager.GetCRName ();
        }

        /// <summary>
        /// Proccesses the part of the flow where there has been a web service I.O exception or timeoute
        /// </summary>
        /// <param name="title"></param>
        /// <param name="body"></param>
        public static void SetWebServiceFailedMessages(string title, string body){
            WebServiceFailed = true;
            WebServiceFailedMsgTitle = title;
            WebServiceFailedMsgBody = body;
        }

        /// <summary>
        /// Opens the quit if connection error dialog.
        /// </summary>
        /// <returns>The user's choice to quit or continue.</returns>
        public static MessageBoxPromptResultQuitContinue OpenQuitIfConnectionErrorDialog()
        {
            MessageBoxPromptResultQuitContinue result = MessageBoxPromptResultQuitContinue.CONTINUE;
            
            var verifyIgnoreOrQuitController = new VerifyIgnoreOrQuitController(_targetManager.SelectServersStepController);

            verifyIgnoreOrQuitController.ShowModal(out result);
        
            if(result == MessageBoxPromptResultQuitContinue.QUIT){
                ShutdownApplication(ExitCodes.APP_CLOSED);
            }

            return result;
        }

        /// <summary>
        /// Discovery error.
        /// </summary>
        /// <param name="title">Title.</param>
        /// <param name="body">Body.</param>
        public static void DiscoveryError (string title, string body, bool promptStopErrors = false) 
        {
            // In automatic mode the application shuts down with no prompt. If the shutdown is
            // refused because a collection is running, the error dialog below is still shown.
            if (Settings.CollectorMode == CollectorMode.Automatic) {
                LoggerHelper.Log(LogSeverity.Error, "Error while in " + Settings.CollectorMode + " mode. Error -- " + body);

                // No prompt for user if we're in AUTOMATE mode
                ShutdownApplication (ExitCodes.APP_CLOSED);
            }
            DisplayErrorMessage (title, body, false, promptStopErrors);

        }

        /// <summary>
        /// Beigns the collection process.
        /// </summary>
        public static void BeginCollection () {

            if (Settings.WithPerformanceCollection) {
                StartCapture ();
            } else {
                BeginConfigCollection ();
            }
        }

        /// <summary>
        /// Proceeds to selected collection process.
        /// </summary>
        static void BeginConfigCollection () {

            var currOutput = Settings.OutputOption;

            // Hide optical process header
            _mainMenuController.HideCollectorProcessHeader ();

            // Load in necessary collection data
            Settings.CollectorRunProgressController.LoadViewModel (currOutput);

            // Perform next step after current information has been loaded
            Settings.CurrentAssetType.CollectionStarted ();
            IsCollecting = true;

            if (currOutput == CollectorRunOutputOptions.UploadNow) {
                // Each of these characters is removed from the project name before upload. For
                // example, "Q3/Lab #1.v2" becomes "Q3Lab 1v2".
                char[] invalids = new char[]
                {
                    '#', '%', '&', '{', '}', '\\', '/', '<', '>', '*', 
                    '?', '.', '$', '!', '\'', '"', ':', '@', '|' 
                };
                // Split followed by Join with an empty separator deletes every occurrence of every
                // listed character.
                Settings.ProjectName = string.Join(String.Empty, (Settings.ProjectName.Split(invalids)));
                _targetManager.BeginUploadingTargetDataToWebApi (Settings.ProjectName);
            } else {
                string baseDir = AppDomain.CurrentDomain.BaseDirectory;
                string filename = Settings.SIOKITName;

                // Filename does not seem to be saved in settings, make sure filename does not already exist, if it does, rename it
                int extensionIndex = filename.LastIndexOf('.');   
                // LastIndexOf returns -1 when the name has no '.', and Substring then throws.
                // SIOKITName is expected to carry an extension.
                string overrideName = filename.Substring(0, extensionIndex);
                // Tries name_0 through name_499 in the base directory. If all 500 exist, the last
                // candidate is used even though it already exists. For example, with "run.siokit"
                // taken, the name becomes "<baseDir>\run_0.siokit".
                for(int i = 0; i < 500; i++)
                {
                    // Only the first check tests the original name, resolved against the current
                    // directory. Every later candidate is an absolute path under the base
                    // directory.
                    if (File.Exists (filename))
                    {
                        filename = Path.Combine(baseDir, String.Format("{0}_{1}.siokit", overrideName, i));
                    } else {
                        break;
                    }
                }
                
                
                _targetManager.BeginCreatingSiokitPackageFile (filename, false);
            }

            DisableNonSelectedTabs ();
        }

        /// <summary>
        /// Proceeds to collection process.
        /// </summary>
        /// <param name="type">Type.</param>
        public static void ProceedToCollectionProcess (CollectionType type) 
        {
            _mainMenuController.BeginCollectorProcess (type);
        }

        /// <summary>
        /// Adds the targets after various methods for filtering.
        /// </summary>
        public static void AddTargets (CollectorRunOutputOptions output) 
        {
            Settings.OutputOption = output;
            Settings.CurrentAssetType.BeginCollection ();
        }

        /// <summary>
        /// Files the error occurred.
        /// </summary>
        /// <param name="path">Path.</param>
        public static void NoFilesDetected (string path)
        {
            DisplayErrorMessage ("No files detected", 
                        String.Format ("There are no valid files located at {0}.", path));
        }

        /// <summary>
        /// Collections complete.
        /// </summary>
        /// <param name="status">Status.</param>
        public static void CollectionDone (ProgressStatus status, string param = "") 
        {
            // Only one modal is closed. If a stop prompt is still set, any "please wait" modal is
            // left open.
            if (_stopCollectorController != null) 
            {
                _stopCollectorController.CloseModal ();
            }
            else if (_pleaseWaitController != null) 
            {
                _pleaseWaitController.CloseModal ();
            }

            // On Cancel, the completion screen is skipped. Cleanup is left to the cancel path, for
            // example CancelCollector resetting the process. None comes from the runs that lead
            // to their own next step (OpticalPrime, NetApp performance), so it only closes the
            // modals above.
            if (status != ProgressStatus.Cancel && status != ProgressStatus.None)
            {
                CollectorRunCompleted (param, status);
            }

        }

        /// <summary>
        /// Resets the collector process.
        /// </summary>
        public static void ResetCollectorProcess (CollectorRunOutputOptions type = CollectorRunOutputOptions.None) 
        {
            // None means "use the current output option". It lets callers reset without knowing
            // which output was chosen.
            if (type == CollectorRunOutputOptions.None) {
                type = Settings.OutputOption;
            }
            
            // UploadKit runs keep the mode, the targets and the backup flag, so the user returns
            // to the upload flow.
            if (type != CollectorRunOutputOptions.UploadKit) {

                // Back to manual mode after process
                Settings.CollectorMode = CollectorMode.Manual;
                
                // Clear server connections if an optic process was canceled
                if (Settings.CurrentCollectionType != CollectionType.OpticalPrime) {
                    _targetManager.ResetTargetsForNewLiveOpticsAssetSelection();

                    // Clear selected targets
                    ClearFileAndFolderList ();
                }
                // We reset SelectServersStepController when the otic premier process is selected again
                else 
                {
                    // Clearing the controller forces the next OpticalPrime selection to build a
                    // new one.
                    _targetManager.SelectServersStepController = null;
                }

                Settings.BackingUp = false;
                // A performance choice left from a cancelled NetApp run would turn the next
                // collector's run into a capture.
                Settings.WithPerformanceCollection = false;
            }

            _mainMenuController.ResetCollectorProcess (type);
            Settings.CurrentCollectionType = CollectionType.None;
            _targetManager.CleanManifest(); 
            // A stop or a livestream failure belongs to the run that ends here.
            CollectorRunCancelledByUser = false;
            WebServiceFailed = false;

            // Leave this for last
            Settings.OutputOption = CollectorRunOutputOptions.None;
        }

        /// <summary>
        /// Discoveries the error.
        /// </summary>
        /// <param name="title">Title.</param>
        /// <param name="body">Body.</param>
        public static void TargetConnectionError (string title, string body) 
        {
            DisplayErrorMessage (title, body);
        }

        #endregion

        #region Uploader Methods

        /// <summary>
        /// Starts the upload.
        /// </summary>
        /// <param name="iokit">Package file to upload.</param>
        public static void StartUpload (string iokit, string projectName) 
        {            
            var currOutput = CollectorRunOutputOptions.UploadKit;
            Settings.OutputOption = currOutput;
            // An upload belongs to no asset type, so its completion goes to CollectionDone, not
            // to the collector of an earlier run.
            Settings.CurrentAssetType = null;

            // IsCollecting is set before the upload starts, so closing the application prompts the
            // user during the upload.
            IsCollecting = true;

            Settings.CollectorRunProgressControllerUpload.LoadViewModel (currOutput);

            _targetManager.UploadSiokits (new string[] { iokit }, projectName);
            
            DisableNonSelectedTabs ();
        }

        #endregion

        #region Disable/Enable Linked Tabs

        public static void DisableNonSelectedTabs () 
        {
            _mainMenuController.DisableNonSelectedTabs ();
        }

        public static void EnableNonSelectedTabs()
        {
            _mainMenuController.EnableNonSelectedTabs();
        }

        #endregion

        #region General Collection Pause/Resume/Cancel/Progress Operations

        /// <summary>
        /// Pauses the uploader.
        /// </summary>
        public static void PauseUploader()
        {
            _targetManager.PauseUpload();
            UpdateProgressBarStatus(ProgressStatus.Pause);
        }

        /// <summary>
        /// Resumes the uploader.
        /// </summary>
        public static void ResumeUploader()
        {
            _targetManager.ResumeUpload();
            UpdateProgressBarStatus(ProgressStatus.Running);
        }

        /// <summary>
        /// Cancels the collector run.
        /// </summary>
        public static void CancelCollector () 
        {
            // Prompt user with warning
            StopCollector ();

            // The process is reset only when the user chose to stop; StopCollector records that
            // choice in CollectorRunCancelledByUser.
            if (CollectorRunCancelledByUser)
            {
                ResetCollectorProcess (CollectorRunOutputOptions.None);
            }
        }

        /// <summary>
        /// Stop the current collector run.
        /// </summary>
        public static void StopCollector ()
        {
            bool ExitApplication = false;
            // Kept in the static field so CollectionDone can close this prompt if the run finishes
            // while it is open.
            _stopCollectorController = new StopCollectorController (ExitCodes.COLLECTOR_RUN_CANCELLED);
            
            CollectorRunCancelledByUser = false;
            
            _targetManager.LogInfo("Prompting user for cancel");
            ExitApplication = _stopCollectorController.ShowWarning ();

            // The field is cleared right after the dialog returns, whatever the user chose.
            _stopCollectorController = null;

            if (ExitApplication == false)
            {
                _targetManager.LogInfo ("User decided to continue the Collector Run.");
                return;
            }

            _targetManager.LogInfo ("User decided to cancel the Collector Run");
            CollectorRunCancelledByUser = true;

            // Performance-collection runs are cancelled like OpticalPrime runs, through the
            // collector run rather than the uploader or package writer.
            if ((Settings.CurrentCollectionType == CollectionType.OpticalPrime) || Settings.WithPerformanceCollection)
            {
                _targetManager.CancelCollectorRun();
            }
            else
            {
                switch (Settings.OutputOption) 
                {
                    case CollectorRunOutputOptions.UploadKit:
                    case CollectorRunOutputOptions.UploadNow:
                    {
                        _targetManager.LogInfo ("AppRunner.CancelCollector() calling TargetManager.CancelUpload()");
                        _targetManager.CancelUpload ();
                        break;
                    }
                    case CollectorRunOutputOptions.CreatePackage:
                    {
                        _targetManager.LogInfo ("AppRunner.CancelCollector() calling TargetManager.CancelSiokit()");
                        _targetManager.CancelSiokit ();
                        break;
                    }
                    default: break;
                }
            }
            
            _pleaseWaitController = new PleaseWaitControlller();

            _targetManager.LogInfo ("Displaying a 'Please wait' modal while the Collector shuts down and the IOKIT file is created.");
            _pleaseWaitController.OpenModal ();
        }

        /// <summary>
        /// Updates the progress bar.
        /// </summary>
        /// <param name="updateValue">Update value.</param>
        public static void UpdateProgressBar (double updateValue) 
        {
            // The check requires only one controller to be non-null, but the branch below may use
            // the other. The OutputOption decides which controller is used.
            if (Settings.CollectorRunProgressControllerUpload != null || Settings.CollectorRunProgressController != null) 
            {
                if (Settings.OutputOption != CollectorRunOutputOptions.UploadKit) {
                    Settings.CollectorRunProgressController.UpdateProgressBar (updateValue);
                } else {
                    Settings.CollectorRunProgressControllerUpload.UpdateProgressBar (updateValue);
                }
            }
        }

        public static void UpdateProgressBarStatus (ProgressStatus status)
        {
            if (Settings.CollectorRunProgressControllerUpload != null || Settings.CollectorRunProgressController != null) 
            {
                if (Settings.OutputOption != CollectorRunOutputOptions.UploadKit) {
                    Settings.CollectorRunProgressController.UpdateProgressBarStatus(status);
                } else {
                    Settings.CollectorRunProgressControllerUpload.UpdateProgressBarStatus(status);
                }
            }        
        }

        /// <summary>
        /// Backups the data.
        /// </summary>
        public static void BackupData () 
        {
            _targetManager.BeginCreatingSiokitPackageFile (Settings.SIOKITName, true);
        }


        private static void ProceedToNextPage(string filePath, ProgressStatus status, CollectorRunOutputOptions output){
            // The file the engine wrote, which the package and backup success screens open.
            if (!string.IsNullOrEmpty(filePath))
            {
                Settings.SIOKITName = filePath;
            }

            // Display error to user if occurred during package creation
            if (output == CollectorRunOutputOptions.CreatePackage && status == ProgressStatus.Error) 
            {
                DisplayErrorMessage ("ERROR CREATING PACKAGE", "There was an error while creating your SIOKIT package. Returning to main menu.");
                ResetCollectorProcess(CollectorRunOutputOptions.None);
                return;
            }

            if (output != CollectorRunOutputOptions.UploadKit) 
            {
                // Proceed with Collection method
                if (Settings.BackingUp) 
                {

                    DpackCollector.Utility.Helper.UtilityHelper.CleanManifest();
                    EnableNonSelectedTabs ();
                    Settings.CollectorRunProgressController.GoNext (false, null);

                } else {
                    _mainMenuController.InitializeEndingPhase (status, output);
                }

            } 
            else 
            {
                DpackCollector.Utility.Helper.UtilityHelper.CleanManifest();
                EnableNonSelectedTabs ();
                Settings.SuccessControllerUpload.LoadViewModel (output);
                // At this point Uploader collector is finished, go next page
                Settings.CollectorRunProgressControllerUpload.GoNext (false, null);
            }
        }
        

        private static void CollectorRunCompleted (string filePath, ProgressStatus status)
        {
            CollectorRunOutputOptions currOutput = Settings.OutputOption;

            // Behavior should be the same whether UploadAndIOKIT or UploadSiokitIndividually
            if (status == ProgressStatus.Complete || currOutput == CollectorRunOutputOptions.UploadNow || currOutput == CollectorRunOutputOptions.CreatePackage) 
            {
                // A recorded non-threaded error is shown first and then cleared, but navigation to
                // the next page still happens.
                if(!String.IsNullOrEmpty(CollectionError)){
                    CancelCollectorProcessWithError();
                }

                // Proceed to next screen
                ProceedToNextPage(filePath, status, currOutput);

            } 
            else 
            {
                // Any other non-complete status shows an error. CollectionError may be empty at
                // this point, so the body can be blank.
                CancelCollectorProcessWithError();
                ResetCollectorProcess(CollectorRunOutputOptions.None);
            }
        }

        private static void CancelCollectorProcessWithError () 
        {
            // The support link is shown only for upload outputs. The title is the package error
            // text for CreatePackage and the upload error text otherwise.
            DisplayErrorMessage (
                Strings.GetString (Settings.OutputOption == CollectorRunOutputOptions.CreatePackage
                    ? Strings.StringIndex.Error_Packaging
                    : Strings.StringIndex.Error_Uploading), 
                CollectionError, 
                Settings.OutputOption == CollectorRunOutputOptions.UploadKit 
                || Settings.OutputOption == CollectorRunOutputOptions.UploadNow);

            // The error is cleared after it is shown, so it is not displayed again on a later run.
            CollectionError = "";
        }

        #endregion
        #region Helper Methods

        /// <summary>
        /// Clears the file and folder list.
        /// </summary>
        private static void ClearFileAndFolderList () 
        {
            if (Settings.FileList != null && Settings.FileList.Count > 0) {
                Settings.FileList.Clear ();
            }

            if (Settings.FolderList != null && Settings.FolderList.Count > 0) {
                Settings.FolderList.Clear ();
            }
        }

        /// <summary>
        /// Displaies the error message.
        /// </summary>
        /// <param name="title">Title.</param>
        /// <param name="body">Body.</param>
        public static void DisplayErrorMessage (string title, string body, bool displaySupportLink = false, bool promptStopErrors = false) 
        {
            // If no controller presiding, show MessageBox instead
            if (_mainMenuController == null || _mainMenuController.GetWindow () == null)
            {
                MessageBox.Show (body, title, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            var controller = new UnhandledExceptionController (title, body, displaySupportLink, promptStopErrors);
            // Owning the dialog by the main window keeps it on top of that window while it is
            // open.
            controller.GetWindow ().Owner = _mainMenuController.GetWindow ();
            controller.ShowDialogModal ();
            controller.SetIgnoreErrorResponse ();
        }


        async static Task AwaitCollectorRunCompleted () 
        {
            // Wait on a background thread until the collector run is no longer active
            await Task.Run(() => {
                // Polls once per second. The task never ends if IsCollecting is never cleared.
                while(IsCollecting) {
                    Thread.Sleep(1000);
                }
            });
        }

        /// <summary>
        /// Gets the currently active window, the top of _windowStack. Returns null if no
        /// windows in _windowStack.
        /// This enables the windows of this app to be treated as modal per window instead of modal per app.
        /// </summary>
        /// <value>The currently active window.</value>
        private static Window GetCurrentlyActiveWindow () 
        {
            // Returns null when no window has been pushed yet. Callers must treat that as "no
            // owner".
            if (_windowStack == null || _windowStack.Count < 1) 
            {
                return null;
            }
            return _windowStack.Peek ();
        }

        /// <summary>
        /// Adds a window to the stack.
        /// </summary>
        /// <param name="newWindow">New window.</param>
        public static void AddWindowToStack (Window newWindow) 
        {
            if (_windowStack == null) {
                _windowStack = new Stack<Window>();
            }

            // Disable the previously active window so the user cannot interact with it until the new window closes.
            // Makes the old window the owner of this new one, as well.
            var currentWindow = GetCurrentlyActiveWindow();
            if (currentWindow != null) {
                // The previous window is disabled, not hidden. RemoveWindowFromStack enables it
                // again when this window closes.
                currentWindow.IsEnabled = false;
                // Don't set the window to be their own owner!
                if (newWindow != currentWindow) {
                    newWindow.Owner = currentWindow;
                }
            }

            // Bring in focus, push to top of stack
            newWindow.Activate();
            // Push happens after Activate, so GetCurrentlyActiveWindow returns the new window only
            // from this point on.
            _windowStack.Push(newWindow);
        }

        /// <summary>
        /// Removes a window from the stack.
        /// </summary>
        /// <param name="windowBeingClosed">Window being closed.</param>
        public static void RemoveWindowFromStack (Window windowBeingClosed) 
        {
            if (_windowStack == null) {
                _windowStack = new Stack<Window> ();
            }

            var currentWindow = GetCurrentlyActiveWindow ();

            // Remove topmost window from stack, if last in stack
            if (windowBeingClosed == currentWindow)
            {
                _windowStack.Pop ();
            }

            // Re-enable parent window
            // After removal, our window will be the last window in the stack. This is becaus we assume
            // that there are no igular windows which are children of the same window.
            currentWindow = GetCurrentlyActiveWindow();
            if (currentWindow != null) {
                // The window beneath is enabled again even if a different window is still above
                // it, because the stack assumes no sibling windows share a parent.
                currentWindow.IsEnabled = true;
                currentWindow.Activate();
            }
        }

        #endregion

        #region Private Properties

        static App _app;

        #endregion
    }

}
