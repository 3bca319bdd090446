using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

using System.Security;

using System.Security.Cryptography.X509Certificates;

namespace DotNetPLog {
    /// <summary>
    /// Subclasses must implement the abstract handlers. Virtual handlers such as
    /// OnCollectorRunCompleted or OnSiokitPackageFileProgress do nothing by default, and the two
    /// prompt handlers for the service password and archive range return CANCEL by default. Every
    /// handler runs on whatever thread the native library uses for the callback.
    /// </summary>
    public abstract class DotNetPLog
    {
        /// <summary>
        /// Static, so one event is shared by every instance of every subclass. It starts
        /// unsignaled. Each Set releases one WaitOne and then resets itself. If Set runs before
        /// anyone is waiting, the next WaitOne returns at once.
        /// </summary>
        private static readonly AutoResetEvent _waitUntilShutdown = new AutoResetEvent(false);

        /// <summary>
        /// Assigned once in the constructor from the native version string. It is null if the
        /// native side returns a zero pointer, because MarshalString maps zero to null.
        /// </summary>
        public readonly string DllVersion;



        //
        // start of delegate members - these had to be put in member functions to stop garbage collection
        private OnTargetManagerShutdownHandler _OnTargetManagerShutdownHandler;
        private OnTargetManagerCollectorRunCompletedHandler _OnTargetManagerCollectorRunCompletedHandler;
        /// <summary>
        /// Unlike the other delegate fields, this one is assigned in the constructor, because
        /// InitializePLogLibrary needs it before any target manager exists. All the others are
        /// assigned in InitializeTargetManager.
        /// </summary>
        private UnhandledExceptionHandler _UnhandledExceptionHandler;
        private OnNewDeviceHandler _OnNewDeviceHandler;
        private OnNewPollResultsHandler _OnNewPollResultsHandler;
        private OnTargetManagerFatalErrorHandler _OnTargetManagerFatalErrorHandler;
        private OnRunFromPreviouslySavedConfigHandler _OnRunFromPreviouslySavedConfigHandler;
        private OnPromptToReallyQuitWhenCancelledErrantTargetInRunFromListHandler _OnPromptToReallyQuitWhenCancelledErrantTargetInRunFromListHandler;
        private OnPromptToReallyQuitWhenCancelledErrantTargetHandler _OnPromptToReallyQuitWhenCancelledErrantTargetHandler;
        private OnConnectingToTargetHandler _OnConnectingToTargetHandler;
        private OnConnectingToTargetChangedHandler _OnConnectingToTargetChangedHandler;
        private OnConnectingToTargetCompleteHandler _OnConnectingToTargetCompleteHandler;
        private OnConnectingToTargetCancelledHandler _OnConnectingToTargetCancelledHandler;
        private OnConnectingToTargetProgressUpdateHandler _OnConnectingToTargetProgressUpdateHandler;
        private OnPromptUserForCredentialsHandler _OnPromptUserForCredentialsHandler;
        private OnPromptUserForSudoPasswordHandler _OnPromptUserForSudoPasswordHandler;
        private OnCommunicationErrorDuringCollectorRunHandler _OnCommunicationErrorDuringCollectorRunHandler;
        private OnVmwareTargetRequiresClientSslCertificateHandler _OnVmwareTargetRequiresClientSslCertificateHandler;
        private OnCommunicationErrorDuringDiscoveryHandler _OnCommunicationErrorDuringDiscoveryHandler;
        private OnDuplicateTargetDuringDiscovery _OnDuplicateTargetDuringDiscovery;
        private OnVmwareClusterSelectionHandler _OnVmwareClusterSelectionHandler;
        private OnOnNeedNewTempFolder _OnOnNeedNewTempFolder;
        private OnWebServiceFailed _OnWebServiceFailed;
        private OnPromptUserForADCredentials _OnPromptUserForADCredentials;
        private OnDisplayADErrorMessage _OnDisplayADErrorMessage;
        private OnADScanComplete _OnADScanComplete;
        private OnAdAutoAddTargetsComplete _OnAdAutoAddTargetsComplete;
        private OnStartingCollectorRun _OnStartingCollectorRun;
        private OnSiokitPackageFileProgressType            _onSiokitPackageFileProgress;
        private OnSiokitPackageFileCompleteType            _onSiokitPackageFileComplete;
        private OnSiokitPackageFileErrorType               _onSiokitPackageFileError;
        private OnUploaderWebApiProgressType               _onUploaderWebApiProgress;
        private OnUploaderWebApiCompleteType               _onUploaderWebApiComplete;
        private OnUploaderWebApiErrorType                  _onUploaderWebApiError;
        private OnPromptUserForUnityServicePasswordType    _onPromptUserForUnityServicePassword;
        private OnPromptForUnityArchiveRangeType           _onPromptForUnityArchiveRangeType;
        private OnGetCollectorInfoResponseType             _onGetCollectorInfoResponse;
        // end of delegate members
        //

        private bool _isInitialized = false;

        /// <summary>
        /// Maps a native machine pointer to its Server. OnNewDeviceCallback checks this first, so a
        /// machine's details and interfaces are read from native code only when its first disk is
        /// seen. Later disks on the same machine attach to the cached Server.
        /// </summary>
        private Dictionary<IntPtr, Server> _servers = new Dictionary<IntPtr, Server>();
        /// <summary>
        /// The same Server objects as _servers, keyed by the Id read from the native machine
        /// struct. Indexer assignment means a later machine with the same Id replaces the earlier
        /// entry here.
        /// </summary>
        private Dictionary<uint, Server> _serversById = new Dictionary<uint, Server>();
        /// <summary>
        /// Every Disk built in OnNewDeviceCallback, keyed by its native Id. A repeated Id
        /// overwrites the previous Disk in this map, although the earlier Disk stays in its
        /// Server's Disks list.
        /// </summary>
        private Dictionary<uint, Disk> _disks = new Dictionary<uint, Disk>();
        /// <summary>
        /// Network interfaces keyed by native Id. They are filled while a new Server is built, so
        /// each entry is also referenced from that Server's NetworkInterfaces array.
        /// </summary>
        private Dictionary<uint, NetworkInterface> _networkInterfaces = new Dictionary<uint, NetworkInterface>();
        /// <summary>
        /// Maps the current native target pointer to its Target. FetchTarget adds missing entries,
        /// and OnConnectingToTargetChangedCallback moves an entry to a new pointer.
        /// OnNewPollResultsCallback does not add entries and throws if the pointer is not already
        /// here.
        /// </summary>
        private Dictionary<IntPtr, Target> _targets = new Dictionary<IntPtr, Target>();

        /// <summary>
        /// Every result set delivered by OnADScanCompleteCallback is appended here, so that
        /// ScanActiveDirectory can zero all of their handles when a new scan begins. Auto-connect
        /// results are not added.
        /// </summary>
        private List<ActiveDirectoryScanResults> _scanResults = new List<ActiveDirectoryScanResults>();

        /// <summary>
        /// The steps run in a fixed order. The library is initialized with the exception delegate
        /// before anything else touches it. Tracing follows, then Strings.Initialize, and finally
        /// the DLL version is read.
        /// </summary>
        public DotNetPLog()
        {
            // The delegate is stored in the field first. That same instance is handed to native
            // code, so the object native code calls back into is the one this instance keeps
            // referenced.
            _UnhandledExceptionHandler = OnUnhandledException;
            InitializePLogLibrary(_UnhandledExceptionHandler);
            // TraceInfo is a native export, so it can only log after InitializePLogLibrary has run
            // on the line above.
            TraceInfo("PLOG Library initialized.");
            Strings.Initialize();

            // If GetDllVersion returns a zero pointer, DllVersion is null rather than an empty
            // string.
            DllVersion = MarshalString(GetDllVersion());
        }

        /// <summary>
        /// Invoked by native code through _UnhandledExceptionHandler with no arguments, so the
        /// override gets no details about the failure from this path.
        /// </summary>
        protected abstract void OnUnhandledException();

        /// <summary>
        /// Wait until the operation thread shuts down.
        /// </summary>
        /// <remarks>
        /// In the event that a various ERROR is returned in InitializeTargetManager(), then
        /// it is OK to call this function without it hanging, however <see cref="ShutdownTargetManager()"/>
        /// must still be called to free resources and do a thread cleanup.
        /// </remarks>
        public void WaitUntilTargetManagerIsShutdown()
        {
            // _isInitialized is set only by InitializeTargetManager. Without that call nothing
            // would ever signal the event, and WaitOne would block forever, so the method returns
            // at once instead.
            if (!_isInitialized)
            {
                return;
            }

            LogInfo("Waiting for shutdown...");
            // Blocks until OnTargetManagerShutdown calls Set on the shared static event. An
            // override of OnTargetManagerShutdown that does not call the base method leaves this
            // wait blocked.
            _waitUntilShutdown.WaitOne();
            LogInfo("Done.");
        }

        /// <summary>
        /// Initialize the target manager - begin disk discovery.
        /// </summary>
        /// <remarks>
        /// This function is asynchronous and immediately exits.
        /// 
        /// Once disks are discovered the <see cref="OnDisksDiscovered(Disk[])"/> will
        /// be called.
        /// 
        /// Stop the thread with <see cref="ShutdownTargetManager()"/>
        /// 
        /// It would be wise to look over <see cref="Settings"/> before calling this.
        /// </remarks>
        public void InitializeTargetManager(CommandLineOptions runFlags, string wmiTargetListFilename, string sshTargetListFilename)
        {
            // Set before the native call and never cleared in this class. After the first call,
            // WaitUntilTargetManagerIsShutdown always waits for the shutdown callback, even if
            // native initialization reported an error.
            _isInitialized = true;

            // Each field is bound to a private or overridable bridge method. Most bridges convert
            // native ints and pointers to managed types before calling the handler the subclass
            // sees, for example int to bool or pointer to Target.
            _OnTargetManagerShutdownHandler = OnTargetManagerShutdown;
            _OnTargetManagerCollectorRunCompletedHandler = OnCollectorRunCompleted;
            _OnNewDeviceHandler = OnNewDeviceCallback;
            _OnNewPollResultsHandler = OnNewPollResultsCallback;
            _OnTargetManagerFatalErrorHandler = OnTargetManagerFatalErrorCallback;
            _OnRunFromPreviouslySavedConfigHandler = OnRunFromPreviouslyInstalledConfigCallback;
            _OnPromptToReallyQuitWhenCancelledErrantTargetInRunFromListHandler = OnPromptToReallyQuitWhenCancelledErrantTargetInRunFromListCallback;
            _OnPromptToReallyQuitWhenCancelledErrantTargetHandler = OnPromptToReallyQuitWhenCancelledErrantTargetCallback;
            _OnConnectingToTargetHandler = OnConnectingToTargetCallback;
            _OnConnectingToTargetChangedHandler = OnConnectingToTargetChangedCallback;
            _OnConnectingToTargetCompleteHandler = OnConnectingToTargetCompleteCallback;
            _OnConnectingToTargetCancelledHandler = OnConnectingToTargetCancelledCallback;
            _OnConnectingToTargetProgressUpdateHandler = OnConnectingToTargetProgressUpdateCallback;
            _OnPromptUserForCredentialsHandler = OnPromptUserForPasswordCallback;
            _OnPromptUserForSudoPasswordHandler = OnPromptUserForSudoPasswordCallback;
            _OnCommunicationErrorDuringCollectorRunHandler = OnCommunicationErrorDuringCollectorRunCallback;
            _OnVmwareTargetRequiresClientSslCertificateHandler = OnVmwareTargetRequiresClientSslCertificateCallback;
            _OnCommunicationErrorDuringDiscoveryHandler = OnCommunicationErrorDuringDiscoveryCallback;
            _OnDuplicateTargetDuringDiscovery = OnDuplicateTargetDuringDiscoveryCallback;
            _OnVmwareClusterSelectionHandler = OnVmwareClusterSelectionCallback;
            _OnOnNeedNewTempFolder = OnNeedToPickNewTempFolderCallback;
            _OnWebServiceFailed = OnIokitFileCreatedButWebServiceFailed;
            _OnPromptUserForADCredentials = OnPromptUserForADPasswordCallback;
            _OnDisplayADErrorMessage = OnDisplayActiveDirectorySearchFatalError;
            _OnADScanComplete = OnADScanCompleteCallback;
            _OnAdAutoAddTargetsComplete = OnAdAutoAddTargetsCompleteCallback;
            _OnStartingCollectorRun = OnCollectorRunStartedInternal;
            _onSiokitPackageFileProgress = OnSiokitPackageFileProgress;
            _onSiokitPackageFileComplete = OnSiokitPackageFileCompleteInternal;
            _onSiokitPackageFileError = OnSiokitPackageFileError;
            _onUploaderWebApiProgress = OnUploaderWebApiProgressInternal;
            _onUploaderWebApiComplete = OnUploaderWebApiCompleteInternal;
            _onUploaderWebApiError = OnUploaderWebApiErrorInternal;
            _onPromptUserForUnityServicePassword = OnPromptUserForUnityServicePasswordInternal;
            _onPromptForUnityArchiveRangeType = OnPromptForUnityArchiveRangeInternal;
            _onGetCollectorInfoResponse = OnGetCollectorInfoResponseInternal;

            // P/Invoke binds these arguments by position, so their order must match the extern
            // InitializeTargetManager declaration exactly. The flags enum is passed as its raw int
            // value, and both file names are marshaled as UTF-16 pointers.
            InitializeTargetManager((int) runFlags,
                         wmiTargetListFilename,
                         sshTargetListFilename,
                         _OnTargetManagerFatalErrorHandler,
                         _OnTargetManagerShutdownHandler,
                         _OnTargetManagerCollectorRunCompletedHandler,
                         _OnNewDeviceHandler,
                         _OnNewPollResultsHandler,
                         _OnRunFromPreviouslySavedConfigHandler,
                         _OnPromptToReallyQuitWhenCancelledErrantTargetInRunFromListHandler,
                         _OnPromptToReallyQuitWhenCancelledErrantTargetHandler,
                         _OnConnectingToTargetHandler,
                         _OnConnectingToTargetChangedHandler,
                         _OnConnectingToTargetCompleteHandler,
                         _OnConnectingToTargetCancelledHandler,
                         _OnConnectingToTargetProgressUpdateHandler,
                         _OnPromptUserForCredentialsHandler,
                         _OnPromptUserForSudoPasswordHandler,
                         _OnCommunicationErrorDuringCollectorRunHandler,
                         _OnVmwareTargetRequiresClientSslCertificateHandler,
                         _OnCommunicationErrorDuringDiscoveryHandler,
                         _OnDuplicateTargetDuringDiscovery,
                         _OnVmwareClusterSelectionHandler,
                         _OnOnNeedNewTempFolder,
                         _OnWebServiceFailed,
                         _OnPromptUserForADCredentials,
                         _OnDisplayADErrorMessage,
                         _OnADScanComplete,
                         _OnAdAutoAddTargetsComplete,
                         _OnStartingCollectorRun,
                         _onSiokitPackageFileProgress,
                         _onSiokitPackageFileComplete,
                         _onSiokitPackageFileError,
                         _onUploaderWebApiProgress,
                         _onUploaderWebApiComplete,
                         _onUploaderWebApiError,
                         _onPromptUserForUnityServicePassword,
                         _onPromptForUnityArchiveRangeType,
                         _onGetCollectorInfoResponse
                         );
        }


        /// <summary>
        /// Static and independent of any instance or of InitializeTargetManager, so it can be
        /// called from an exception handler before or after the target manager exists.
        /// </summary>
        [DllImport("PLogDll.dll", EntryPoint = "DumpCppStack", CallingConvention = CallingConvention.Cdecl)]
        static extern void DumpCppStackInternal();
        /// <summary>
        /// Dump the C++ stack.  This is useful for seeing a full stack dump
        /// when an exception is thrown.
        /// </summary>
        public static void DumpCppStack()
        {
            DumpCppStackInternal();
        }

        /// <summary>
        /// Initialize resources that are started up in the PLog library thread.
        /// </summary>
        /// <remarks>
        /// This function must be called on the thread that makes calls to the PLog DLL 
        /// other than the InitializeTargetManager() and ShutdownTargetManager() functions.
        /// 
        /// In .NET this is ThreadStart()
        /// 
        /// After the client is done set up, ShutdownThread() must be called to properly shut down the
        /// PLog thread.
        /// </remarks>
        public void InitializeThread()
        {
            // Forwards straight to the native thread setup. The remarks require this on the thread
            // that makes the other DLL calls, and ShutdownThread must be called later on that same
            // thread.
            InitializePLogThread();
        }

        /// <summary>
        /// Shutdown the internal client thread that communicates with a remote service.
        /// </summary>
        /// <remarks>
        /// This function must be called on the thread that makes calls to the PLog DLL 
        /// other than the InitializeTargetManager() and ShutdownTargetManager() functions.
        /// 
        /// In .NET this is ThreadStart()
        /// </remarks>
        public void ShutdownThread()
        {
            // The counterpart of InitializeThread. It only forwards to the native export and does
            // not touch the shutdown event or any managed caches.
            ShutdownPLogThread();
        }

        /// <summary>
        /// Shutdown target manager - end disk discovery or current collector run.
        /// </summary>
        /// <remarks>
        /// Once the target manager is shut down the <see cref="OnTargetManagerShutdown()"/> will
        /// be called.
        /// </remarks>
        public void ShutdownTargetManager()
        {
            // Returns without waiting. Completion arrives later through OnTargetManagerShutdown,
            // which is what releases WaitUntilTargetManagerIsShutdown.
            CloseTargetManager();
        }

        /// <summary>
        /// A null code throws before either side changes. Otherwise the native language is set
        /// first and then the managed Strings table is overridden with the same code.
        /// </summary>
        public void SetLanguageCode(string langCode)
        {
            if (langCode == null)
            {
                throw new ArgumentNullException("langCode");
            }
            SetLanguage(langCode);
            Strings.Override(langCode);
        }

        /// <summary>
        /// Null is rejected here because the native export receives the value as an LPWStr.
        /// </summary>
        public void SetTestFlag(string testFlag)
        {
            if (testFlag == null)
            {
                throw new ArgumentNullException("testFlag");
            }
            SetTestFlagInternal(testFlag);
        }

        public bool IsTestFlagSet(string testFlag)
        {
            if (testFlag == null)
            {
                throw new ArgumentNullException("testFlag");
            }
            // Only a native return of exactly 1 counts as set. 0, 2 or any other value returns
            // false.
            return IsTestFlagSetInternal(testFlag) == 1;
        }

        public void ToggleConfigFile(bool saveConfig)
        {
            // The bool is sent as 1 for true and 0 for false, the same convention every int flag
            // in this class uses.
            ToggleConfigFileInternal(saveConfig ? 1 : 0);
        }

        public void SetTheWorkingDirectory(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            // Rejects null, then passes the path to native code as UTF-16. The managed process's
            // current directory is not changed here.
            ChangeWorkingDirectoryInternal(path);
        }

        /// <summary>
        /// Resume the target connection process after being paused while displaying a "Cancel?" message,
        /// and the user selected "No, Continue".
        /// 
        /// This function wakes up the internal operation of the connection process, and it must be
        /// called or the connection process will stall.
        /// </summary>
        public void ResumeTargetLoop()
        {
             // Only forwards to native code. Per the summary, the paused connection loop stays
             // stalled until this or RetryTargetLoop is called.
             ResumeTargetLoopInternal();
        }

        /// <summary>
        /// Restart target connection attempt - user pressed Retry button after a communication
        /// error occurred.
        /// </summary>
        public void RetryTargetLoop()
        {
            // Forwards the retry to native code. Any result comes back through the usual
            // connecting-to-target callbacks.
            RetryTargetLoopInternal();
        }

        /// <summary>
        /// Returns null when the native reader reports status 0. Otherwise it builds a ConfigFile
        /// from the flat struct and then reads each target with a separate indexed native call.
        /// </summary>
        public ConfigFile ReadPreviousConfigFile(bool readFromStdin)
        {
            int status;
            ConfigFileStruct structConfigFile = new ConfigFileStruct();

            // A true readFromStdin is sent as 1. The native side fills the struct by reference,
            // and its int result decides between null and a filled ConfigFile.
            status = ReadConfigFile(ref structConfigFile, readFromStdin ? 1 : 0);
            if (status == 0)
            {
                // no file or error
                return null;
            }
            ConfigFile configFile = new ConfigFile();
            // Each int flag becomes true when it is nonzero. For example, 2 and -1 both read as
            // true.
            configFile.Anonymize = structConfigFile.Anonymize != 0 ? true : false;
            configFile.IncludeInstalledApps = structConfigFile.IncludeInstalledApps != 0 ? true : false;
            configFile.UseWebService = structConfigFile.UseWebService != 0 ? true : false;
            // The target count comes from its own native call, not from the struct. The array
            // length fixes how many GetConfigFileTarget calls the loop below makes.
            configFile.Targets = new ConfigFile.TargetConfiguration[GetNumberOfTargetsFromConfig()];

            // SmokeTest takes priority over every duration setting. When it is nonzero, the
            // duration is a fixed 10 minutes and DurationDays and DurationHours are ignored.
            configFile.IsInventoryScan = structConfigFile.SmokeTest != 0;
            if (configFile.IsInventoryScan)
            {
                configFile.Duration = new TimeSpan(0, 10, 0);
            }
            else if (structConfigFile.DurationDays == 0 && structConfigFile.DurationHours == 0)
            {
                // When both days and hours are zero, the duration defaults to one day rather than
                // zero.
                configFile.Duration = new TimeSpan(1, 0, 0, 0);
            }
            else
            {
                // For example, DurationDays 2 and DurationHours 6 give a TimeSpan of 2.06:00:00,
                // with minutes and seconds always zero.
                configFile.Duration = new TimeSpan(structConfigFile.DurationDays, structConfigFile.DurationHours, 0, 0);
            }

            for (int i = 0; i < configFile.Targets.Length; ++i)
            {
                ConfigFileTargetStruct configFileTargetStruct = new ConfigFileTargetStruct();
                // The index i runs from 0 to Targets.Length - 1 and matches the native count read
                // above.
                GetConfigFileTarget(i, ref configFileTargetStruct);

                // Both strings come from native pointers, and a zero pointer yields null. When
                // type is null, the protocol branch below is skipped and Protocol keeps its
                // default value.
                string type = MarshalString(configFileTargetStruct.Type);
                string address = MarshalString(configFileTargetStruct.Address);

                configFile.Targets[i] = new ConfigFile.TargetConfiguration();

                //
                // determine protocol
                if (type != null)
                {
                    // The comparisons ignore case and culture, so "SSH", "Ssh" and "ssh" all map
                    // to REMOTE_UNIX.
                    if (type.Equals("local", StringComparison.InvariantCultureIgnoreCase))
                    {
                        configFile.Targets[i].Protocol = ConfigFile.TargetConfiguration.TargetProtocol.LOCAL;
                    }
                    else if (type.Equals("ssh", StringComparison.InvariantCultureIgnoreCase))
                    {
                        configFile.Targets[i].Protocol = ConfigFile.TargetConfiguration.TargetProtocol.REMOTE_UNIX;
                    }
                    else if (type.Equals("windows", StringComparison.InvariantCultureIgnoreCase))
                    {
                        configFile.Targets[i].Protocol = ConfigFile.TargetConfiguration.TargetProtocol.REMOTE_WINDOWS;
                    }
                    else
                    {
                        // Any non-null type other than the three known words falls through to
                        // REMOTE_VCENTER. An unexpected string such as "foo" therefore becomes a
                        // vCenter target.
                        configFile.Targets[i].Protocol = ConfigFile.TargetConfiguration.TargetProtocol.REMOTE_VCENTER;
                    }
                }
                // The address is copied whatever the type was, and it may be null if the native
                // pointer was zero.
                configFile.Targets[i].Address = address;
            }
            return configFile;
        }

        public void AddLocalSystemAsTarget()
        {
            // Forwards to native code. The resulting Target appears only when it is later fetched,
            // through GetTargets or a callback.
            AddLocalSystem();
        }


        /// <summary>
        /// Adds a network target by address. The options flags and the protocol go to native code
        /// as raw ints.
        /// </summary>
        public void AddRemoteTarget(string address, TargetProtocol protocol, RemoteTargetOptions options = RemoteTargetOptions.NO_FLAGS)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }
            // Protocols whose targets are built from files are refused here. Each has its own
            // Add...Target method that takes file names.
            switch (protocol)
            {
                case TargetProtocol.PLOG_TARGET_AVAMAR: // drop through
                case TargetProtocol.PLOG_TARGET_DATADOMAIN: // drop through
                case TargetProtocol.PLOG_TARGET_NETBACKUP: // drop through
                case TargetProtocol.PLOG_TARGET_NETWORKER: // drop through
                case TargetProtocol.PLOG_TARGET_TSM: // drop through
                case TargetProtocol.PLOG_TARGET_VMAX1_2: // drop through
                case TargetProtocol.PLOG_TARGET_VMAX3: // drop through
                case TargetProtocol.PLOG_TARGET_COMMVAULT: // drop through
                case TargetProtocol.PLOG_TARGET_VEEAM: // drop through
                case TargetProtocol.PLOG_TARGET_VNX:
                    // The message includes the protocol name. Nothing reaches native code for
                    // these protocols.
                    throw new InvalidOperationException("Call the specific target factory method for this type of target: " + protocol);
            }


            // Both enums are cast to int, so their numeric values must match the native protocol
            // and option codes.
            AddRemoteTargetServer(address, (int)protocol, (int) options);
        }


        /// <summary>
        /// Cancel the connection of a target - this cancels a target's connection
        /// even when it is partway through a discovery phase.
        /// 
        /// <paramref name="target"/> must be from the calls to <see cref="GetTargets()"/>.
        /// 
        /// It is an error to cancel a remote target that is actively connected and performing
        /// an active data collection.  To cancel an operation that has been started, use
        /// <see cref="CancelCollectorRun()"/>
        /// </summary>
        /// <remarks>
        /// This function will asynchronously kill an existing collection request if there is one in
        /// progress.  Disk discovery and target identification will be immediately interrupted.
        /// 
        /// After calling this function the remote target no longer exists. <see cref="GetTargets()"/>
        /// should be called again to update the <see cref="Target"/>
        /// </remarks>
        /// <param name="target"></param>
        public void CancelTargetConnection(Target target)
        {
            // A null target or one already cancelled (handle zero) returns silently, so repeated
            // cancels are harmless.
            if (target == null)
            {
                return;
            }
            if (target.Handle == IntPtr.Zero)
            {
                return;
            }
            // The flag is set before the native call, so callbacks that arrive for this target
            // while or after it is cancelled hit the WasConnectionCancelledByUser check and are
            // dropped.
            target.WasConnectionCancelledByUser = true;
            CancelConnection(target.Handle);
            // The handle is zeroed after cancelling. Later calls that take this target then return
            // early or throw, while _targets still maps the old pointer to this object with its
            // cancelled flag set.
            target.Handle = IntPtr.Zero;
        }


        /// <summary>
        /// Scan the default or user specified Active Directory domain for servers in the domain.
        /// </summary>
        /// <remarks>
        /// When this call is complete, <see cref="OnActiveDirectoryScanComplete"/> will be called
        /// and passed a <see cref="ActiveDirectoryScanResults"/> results object.
        /// 
        /// Connection to each server can be accomplished with the <see cref="StartAutoConnectToActiveDirectorySystems"/>
        /// member function.  If servers are not to be automatically connected to, the the client can
        /// use <see cref="AddRemoteTarget"/> to connect to servers manually.
        /// </remarks>
        /// <param name="domain">
        /// <para><c>null</c> or empty string: cluster scans will connect to cluster nodes and obtain VMware
        /// server lists.</para> 
        /// 
        /// <para><list type="char">domain: perform the active directory scan on the provided domain, which must
        /// be a valid DNS name such as: test.local</list></para>
        /// </param>
        /// <exception cref="System.InvalidOperationException">After this function is called a previous handle to
        /// an <see cref="ActiveDirectoryScanResults"/> object will be invalidated. <see cref="StartAutoConnectToActiveDirectorySystems"/> should
        /// not be called on an invalidated object, or a call to it will result in an exception being thrown.</exception>
        public void ScanActiveDirectory(string domain, string activeDirectoryServer, bool promptForCredentials, bool serversOnly)
        {
            // This zeroes the handle of every result collected so far, before the new search can
            // add its own. StartAutoConnectToActiveDirectorySystems rejects a zero handle, so older
            // result objects stop working once a new search starts.
            foreach (ActiveDirectoryScanResults r in _scanResults)
            {
                r.Handle = IntPtr.Zero;
            }
            // The native export takes the server first and the domain second, the reverse of this
            // method's parameter order. Both bools are sent as 1 or 0.
            PerformActiveDirectorySearch(activeDirectoryServer, domain, promptForCredentials ? 1 : 0, serversOnly ? 1 : 0);
        }


        /// <summary>
        /// Auto connect to systems found in an Active Directory scan.
        /// 
        /// This function is asynchronous and immediately returns.  Results will be posted to the 
        /// client in the callback <see cref="OnActiveDirectoryAutoConnectComplete(ActiveDirectoryScanResults)"/>, which
        /// contains another <see cref="ActiveDirectoryScanResults"/> object, but filled in with the results
        /// of connecting to (possibly) all of the systems in the original scan.  Please see the documentation
        /// for <see cref="ActiveDirectoryScanResults"/> and <see cref="ServerDescriptionFromActiveDirectory"/>
        /// for information about how to determine if connections were successful.
        /// </summary>
        /// <param name="scanResults"></param>
        /// <exception cref="System.InvalidOperationException"><paramref name="scanResults"/> has expired, and
        /// you must call <see cref="ScanActiveDirectory(string, string, bool, bool)"/>.  Previous
        /// instances of <see cref="ActiveDirectoryScanResults"/> become invalid after calling
        /// <see cref="ScanActiveDirectory(string, string, bool, bool)"/></exception>
        public void StartAutoConnectToActiveDirectorySystems(ActiveDirectoryScanResults scanResults)
        {
            // Result sets from an older scan, and every auto-connect result set (built with a zero
            // handle), are rejected here before any native call.
            if (scanResults.Handle == IntPtr.Zero)
            {
                throw new InvalidOperationException("This scan result handle is no longer valid.  Subsequent calls to ScanActiveDirectory() invalidate previous handles.");
            }
            // Servers[i] lines up with native slot i, because OnADScanCompleteCallback set each
            // description's Index to its position in the native list.
            for (int i = 0; i < scanResults.Servers.Length; i++)
            {
                ActiveDirectorySystemStruct adSystem = new ActiveDirectorySystemStruct();
                // Only TryToAutoConnect is filled. Every other field of the struct, including the
                // string pointers, stays zero when it is written back.
                adSystem.TryToAutoConnect = scanResults.Servers[i].TryToAutoConnectThisServer ? 1 : 0;

                // Each server's choice is written back before the auto-connect starts, so changes
                // the client made to TryToAutoConnectThisServer after the scan are what native
                // code sees.
                SetActiveDirectorySystem(scanResults.Handle, i, ref adSystem);
            }
            // Returns at once. The outcome arrives through OnAdAutoAddTargetsCompleteCallback as a
            // new result set.
            AutoConnectToActiveDirectorySystems(scanResults.Handle);
        }


        public void ResetTargetsForNewLiveOpticsAssetSelection()
        {
            // Only clears the native target list. The managed _targets cache and its Target
            // objects are left as they are.
            ClearAllTargets();
        }

        /// <summary>
        /// Build an IOKit package file containing Siokits and the system manifest and
        /// configuration file.
        /// </summary>
        /// <param name="filename">end user filename for the package</param>
        /// <param name="reuseManifest">don't regenerate manifest if these are the items that were included on the last capture</param>
        /// <remarks>
        /// <para>When this function is called, the target must be fully connected and have a
        /// corresponding manifest.</para>
        /// 
        /// <para>This method is special - it returns immediately, and when it
        /// is complete <see cref="OnSiokitPackageFileComplete(string, bool)"/> will
        /// be called.  During package creation <see cref="OnSiokitPackageFileProgress(long, long)"/>
        /// will be called to update progress.</para>
        /// 
        /// <para>Call <see cref="CancelSiokit"/> to stop
        /// the operation at any time, and wait for OnSiokitPackageFileComplete to be
        /// called with the parameter set to null.</para>
        /// </remarks>
        public void BeginCreatingSiokitPackageFile(string filename, bool reuseManifest = false)
        {
            // Null is rejected with a message before any native work starts, so no completion
            // callback follows a null argument.
            if (filename == null)
            {
                throw new ArgumentNullException("filename", "filename cannot be null here");
            }
            // reuseManifest is sent as 1 or 0. Progress, completion and error then arrive through
            // the three Siokit callbacks.
            BeginCreatingSiokitPackageFileInternal(filename, reuseManifest ? 1 : 0);
        }

        /// <summary>
        /// Maps the managed name to the native export and takes the flag as an int.
        /// </summary>
        [DllImport("PLogDll.dll", EntryPoint = "SetAutoConnectWindowsClusterNodes", CallingConvention = CallingConvention.Cdecl)]
        static extern void SetAutoConnectWindowsClusterNodesInternal(int enabled);
        public void SetAutoConnectWindowsClusterNodes(bool enabled)
        {
            // true becomes 1 and false becomes 0.
            SetAutoConnectWindowsClusterNodesInternal(enabled ? 1 : 0);
        }

        [DllImport("PLogDll.dll", EntryPoint = "CleanManifest", CallingConvention = CallingConvention.Cdecl)]
        static extern void CleanManifestInternal();
        public void CleanManifest()
        {
            // Only forwards to native code. This class keeps no managed manifest state.
            CleanManifestInternal();
        }

        /// <summary>
        /// Siokit was built and bytes have been written
        /// </summary>
        /// <param name="bytesWritten">the number of bytes already written</param>
        /// <param name="totalBytes">the total number of bytes that will be written - may change in the future as we learn more about the files
        /// we are writing to</param>
        public virtual void OnSiokitPackageFileProgress(long bytesWritten, long totalBytes) { }

        /// <summary>
        /// Call when IOKit package is done being built.
        /// </summary>
        /// <param name="filename">the filename that was finished writing, or null if the operation was cancelled</param>
        /// <param name="cancelled">if true, the siokit was cancelled and never completed</param>
        public virtual void OnSiokitPackageFileComplete(string filename, bool cancelled) { }

        /// <summary>
        /// Bridges the native completion callback. A zero filename pointer is how native code
        /// signals cancellation, so it is turned into (null, true).
        /// </summary>
        private void OnSiokitPackageFileCompleteInternal(IntPtr filenamePtr)
        {
            // When the pointer is zero, the subclass receives a null filename with cancelled true,
            // and no string is marshaled.
            if (filenamePtr == IntPtr.Zero)
            {
                OnSiokitPackageFileComplete(null, true);
            }
            else
            {
                // Otherwise the UTF-16 name is copied into a managed string, and completion is
                // reported with cancelled false.
                string filename = MarshalString(filenamePtr);
                OnSiokitPackageFileComplete(filename, false);
            }
        }

        /// <summary>
        /// Siokit package failed, and the user should be informd
        /// </summary>
        public virtual void OnSiokitPackageFileError() { }

        /// <summary>
        /// Upload the Live Optics data to the web service
        /// </summary>
        /// <param name="filenames">The IOKit or CART files that were produced from a collection for deploying to a web service</param>
        /// <param name="projectName">The ProjectName from the config file</param>
        public void UploadSiokits(string[] filenames, string projectName)
        {
            // Both arguments are checked before the native list is created, so a null argument
            // allocates nothing.
            if (filenames == null) { throw new ArgumentNullException("filenames", "filenames cannot be null here"); }
            if (projectName == null) { throw new ArgumentNullException("projectName", "projectName cannot be null here"); }
            // Creates a native string list that must be freed with FreeStringListInternal. A zero
            // result is reported as InvalidOperationException.
            IntPtr strList = CreateStringListInternal();
            if (strList == IntPtr.Zero) { throw new InvalidOperationException("CreateStringListInternal() returned null ptr"); }
            // Each name is appended in array order. A null entry throws ArgumentException while
            // the list is still being filled, and the upload is not started.
            foreach (string filename in filenames)
            {
                if (filename == null)
                {
                    throw new ArgumentException("filenames cannot contain a null entry");
                }
                AddStringToListInternal(strList, filename);
            }
            // The list is freed right after the native upload call returns.
            UploadSiokitsInternal(strList, projectName);
            FreeStringListInternal(strList);
        }

        /// <summary>
        /// Begin uploading data to the web api.
        /// </summary>
        /// <remarks>
        /// <para>The upload is asynchronous.  As the upload progresses the callbacks
        /// <see cref="OnUploaderWebApiProgress(double, TimeSpan, bool)"/> and
        /// <see cref="OnUploaderWebApiError(string, bool, bool)"/> will be called.</para>
        /// 
        /// <para>If the SSL cert changes on a re-connect call <see cref="OnUploaderWebApiError(string, bool, bool)"/>
        /// with the white parameter true.  At that point if it is determined to be safe
        /// to continue call <see cref="ResumeUpload"/>.</para>
        /// 
        /// <para>If at any point <see cref="CancelSiokit"/> is called, then the upload will
        /// be terminated.  The callback <see cref="OnUploaderWebApiComplete(UploadWebApiCompleteStatus)"/> will
        /// be called when the upload is complete or is successfully cancelled.</para>
        /// </remarks>
        /// <param name="projectName">ProjectName from the config file</param>
        public void BeginUploadingTargetDataToWebApi(string projectName) 
        {
            // Only the null check happens here. The upload then runs asynchronously, reporting
            // through the OnUploaderWebApi... callbacks.
            if (projectName == null) { throw new ArgumentNullException("projectName", "projectName cannot be null here"); }
            BeginUploadingTargetDataToWebApiInternal(projectName);
        }

        /// <summary>
        /// <para>Callback to update the progress of a
        /// manifest and IOKit package.</para>
        /// </summary>
        /// <remarks>
        /// <para>This function is always model in the host
        /// client's context.</para>
        /// </remarks>
        /// <param name="percentComplete">
        /// <para>the percentage complete between 0 and 1.0</para>
        /// </param>
        /// <param name="estimatedTimeRemaining">
        /// <para>how long until the estimated time complete, however
        /// do not call this unless <paramref name="haveEstimatedTime"/> is set to one</para>
        /// </param>
        /// <param name="haveEstimatedTime">
        /// <para>if true (one) then estimatedTimeRemaining will be valid</para>
        /// </param>
        public virtual void OnUploaderWebApiProgress(double percentComplete, TimeSpan estimatedTimeRemaining, bool haveEstimatedTime)
        {
        }

        /// <summary>
        /// Bridges the native progress callback. Time arrives as a tick count and the flag as an
        /// int.
        /// </summary>
        public void OnUploaderWebApiProgressInternal(double percentComplete, long estimatedTimeRemaining, int haveEstimatedTime)
        {
            // The value is read as 100-nanosecond ticks. For example, 600,000,000 becomes 60
            // seconds. It is converted even when haveEstimatedTime is 0, in which case the
            // TimeSpan carries no meaning.
            TimeSpan estTimeRemaining = new TimeSpan(estimatedTimeRemaining);
            OnUploaderWebApiProgress(percentComplete, estTimeRemaining, haveEstimatedTime != 0 ? true : false);
        }

        private void OnUploaderWebApiCompleteInternal(int status)
        {
            // The int is cast straight to UploadWebApiCompleteStatus without a range check, so an
            // unknown code arrives as an undefined enum value.
            OnUploaderWebApiComplete((UploadWebApiCompleteStatus)status);
        }
        public virtual void OnUploaderWebApiComplete(UploadWebApiCompleteStatus status)
        {
        }

        public virtual void OnUploaderWebApiError(string errorMsgForDisplay, bool reconnecting, bool serverSslCertInvalid)
        {
        }

        /// <summary>
        /// Bridges the native error callback and turns its int codes into the two bools of
        /// OnUploaderWebApiError.
        /// </summary>
        public void OnUploaderWebApiErrorInternal(IntPtr errorMsgForDisplay, int reconnecting, int reason)
        {
            string msg = MarshalString(errorMsgForDisplay);
            // reconnecting is true for any nonzero value, but serverSslCertInvalid is true only
            // when reason is exactly 1. Reason 2, for example, gives false.
            OnUploaderWebApiError(msg, reconnecting != 0 ? true : false, reason == 1 ? true : false);
        }

        /// <summary>
        /// Pause the upload if there is one. This will abruptly pause the upload in place.
        /// </summary>
        [DllImport("PLogDll.dll", EntryPoint = "PauseUpload", CallingConvention = CallingConvention.Cdecl)]
        static extern void PauseUploadInternal();
        /// <summary>
        /// Only forwards to native code. Resume with ResumeUpload or stop with CancelUpload.
        /// </summary>
        public void PauseUpload()
        {
            PauseUploadInternal();
        }

        /// <summary>
        /// If the Web API has reconnected to a new service, or if the PreChecks didn't pass the first time
        /// call this to resume the upload.
        /// </summary>
        [DllImport("PLogDll.dll", EntryPoint = "ResumeUpload", CallingConvention = CallingConvention.Cdecl)]
        static extern void ResumeUploadInternal();
        /// <summary>
        /// Forwards to native code. The remarks above BeginUploadingTargetDataToWebApi call for
        /// this after an error reported with serverSslCertInvalid true.
        /// </summary>
        public void ResumeUpload()
        {
            ResumeUploadInternal();
        }

        [DllImport("PLogDll.dll", EntryPoint = "CancelUpload", CallingConvention = CallingConvention.Cdecl)]
        static extern void CancelUploadInternal();
        /// <summary>
        /// Forwards to the native cancel. Per the remarks on BeginUploadingTargetDataToWebApi,
        /// OnUploaderWebApiComplete follows when the cancel takes effect.
        /// </summary>
        public void CancelUpload()
        {
            CancelUploadInternal();
        }

        [DllImport("PLogDll.dll", EntryPoint = "CancelSiokitPackage", CallingConvention = CallingConvention.Cdecl)]
        static extern void CancelSiokitInternal();
        /// <summary>
        /// Calls the native CancelSiokitPackage export. Per the remarks on
        /// BeginCreatingSiokitPackageFile, this can also end an upload in progress.
        /// </summary>
        public void CancelSiokit()
        {
            CancelSiokitInternal();
        }


        /// <summary>
        /// Add a Vmax telemetry target.
        /// </summary>
        /// <param name="symapidbbinFilename">symapidb.bin which must exist on disk</param>
        /// <param name="telemetryFiles">array of telemetry files</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="symapidbbinFilename"/> or <paramref name="telemetryFiles"/> was null</exception>
        [DllImport("PLogDll.dll", EntryPoint = "AddVmax1_2Target", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        static extern void AddVmax1_2TargetInternal(string symapidbbinFilename, IntPtr telemetryFiles);
        /// <summary>
        /// Both arguments are checked for null before the native list is built. The telemetry names
        /// go through a native string list, while the symapidb name is passed directly as UTF-16.
        /// </summary>
        public void AddVmax1_2Target(string symapidbbinFilename, string[] telemetryFiles)
        {
            if (symapidbbinFilename == null)
            {
                throw new ArgumentNullException("symapidbbinFilename");
            }
            if (telemetryFiles == null)
            {
                throw new ArgumentNullException("telemetryFiles");
            }
            IntPtr ptr = CreateStringListInternal();
            if (ptr == IntPtr.Zero)
            {
                throw new InvalidOperationException("CreateStringListInternal() returned null ptr");
            }
            foreach (var item in telemetryFiles)
            {
                if (item == null)
                {
                    throw new ArgumentException("telemetryFiles cannot contain a null entry");
                }
                AddStringToListInternal(ptr, item);
            }
            // The list is handed to native code and freed as soon as the call returns.
            AddVmax1_2TargetInternal(symapidbbinFilename, ptr);
            FreeStringListInternal(ptr);
        }

        [DllImport("PLogDll.dll", EntryPoint = "AddVmax3Target", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        static extern void AddVmax3TargetInternal(string symapidbbinFilename, IntPtr dcfgzFiles);
        /// <summary>
        /// Follows the same steps as AddVmax1_2Target: null checks, a native string list, the add
        /// call, then freeing the list.
        /// </summary>
        public void AddVmax3Target(string symapidbbinFilename, string[] dcfgzFiles)
        {
            if (symapidbbinFilename == null)
            {
                throw new ArgumentNullException("symapidbbinFilename");
            }
            if (dcfgzFiles == null)
            {
                throw new ArgumentNullException("dcfgzFiles");
            }
            IntPtr ptr = CreateStringListInternal();
            if (ptr == IntPtr.Zero)
            {
                throw new InvalidOperationException("CreateStringListInternal() returned null ptr");
            }
            foreach (var item in dcfgzFiles)
            {
                if (item == null)
                {
                    throw new ArgumentException("dcfgzFiles cannot contain a null entry");
                }
                AddStringToListInternal(ptr, item);
            }
            AddVmax3TargetInternal(symapidbbinFilename, ptr);
            FreeStringListInternal(ptr);
        }

        [DllImport("PLogDll.dll", EntryPoint = "AddVnxTarget", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        static extern void AddVnxTargetInternal(string spCollectZipFilename, IntPtr narFiles);
        /// <summary>
        /// Built the same way as AddVmax3Target: the zip name goes direct and the nar names go
        /// through a native string list.
        /// </summary>
        public void AddVnxTarget(string spCollectZipFilename, string[] narFiles)
        {
            if (spCollectZipFilename == null)
            {
                throw new ArgumentNullException("spCollectZipFilename");
            }
            if (narFiles == null)
            {
                throw new ArgumentNullException("narFiles");
            }
            IntPtr ptr = CreateStringListInternal();
            if (ptr == IntPtr.Zero)
            {
                throw new InvalidOperationException("CreateStringListInternal() returned null ptr");
            }
            foreach (var item in narFiles)
            {
                if (item == null)
                {
                    throw new ArgumentException("narFiles cannot contain a null entry");
                }
                AddStringToListInternal(ptr, item);
            }
            AddVnxTargetInternal(spCollectZipFilename, ptr);
            FreeStringListInternal(ptr);
        }

        [DllImport("PLogDll.dll", EntryPoint = "AddAvamarTarget", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        static extern void AddAvamarTargetInternal(string sqlgzFilename);
        /// <summary>
        /// A single file name with no list, so null is the only check before the UTF-16 call.
        /// </summary>
        public void AddAvamarTarget(string sqlgzFilename)
        {
            if (sqlgzFilename == null)
            {
                throw new ArgumentNullException("sqlgzFilename");
            }
            AddAvamarTargetInternal(sqlgzFilename);
        }

        [DllImport("PLogDll.dll", EntryPoint = "AddCommvaultTarget", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        static extern void AddCommvaultTargetInternal(string dmpFilename);
        /// <summary>
        /// A single dump file name, checked for null and passed as UTF-16.
        /// </summary>
        public void AddCommvaultTarget(string dmpFilename)
        {
            if (dmpFilename == null)
            {
                throw new ArgumentNullException("dmpFilename");
            }
            AddCommvaultTargetInternal(dmpFilename);
        }

        [DllImport("PLogDll.dll", EntryPoint = "AddVeeamTarget", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        static extern void AddVeeamTargetInternal(string dmpFilename);
        /// <summary>
        /// Takes one dump file name, checked for null and passed through like AddCommvaultTarget.
        /// </summary>
        public void AddVeeamTarget(string dmpFilename)
        {
            if (dmpFilename == null)
            {
                throw new ArgumentNullException("dmpFilename");
            }
            AddVeeamTargetInternal(dmpFilename);
        }

        [DllImport("PLogDll.dll", EntryPoint = "AddNetbackupTarget", CallingConvention = CallingConvention.Cdecl)]
        static extern void AddNetbackupTargetInternal(IntPtr netbackupFiles);
        /// <summary>
        /// Unlike the single-file add methods, this one takes only a list. The same create, fill
        /// and free steps apply, and any null entry throws before the native add.
        /// </summary>
        public void AddNetbackupTarget(string[] netbackupFiles)
        {
            if (netbackupFiles == null)
            {
                throw new ArgumentNullException("netbackupFiles");
            }
            IntPtr ptr = CreateStringListInternal();
            if (ptr == IntPtr.Zero)
            {
                throw new InvalidOperationException("CreateStringListInternal() returned null ptr");
            }
            foreach (var item in netbackupFiles)
            {
                if (item == null)
                {
                    throw new ArgumentException("netbackupFiles cannot contain a null entry");
                }
                AddStringToListInternal(ptr, item);
            }
            AddNetbackupTargetInternal(ptr);
            FreeStringListInternal(ptr);
        }

        [DllImport("PLogDll.dll", EntryPoint = "AddNetworkerTarget", CallingConvention = CallingConvention.Cdecl)]
        static extern void AddNetworkerTargetInternal(IntPtr networkerFiles);
        /// <summary>
        /// Built the same way as AddNetbackupTarget, with its own argument names in the exception
        /// messages.
        /// </summary>
        public void AddNetworkerTarget(string[] networkerFiles)
        {
            if (networkerFiles == null)
            {
                throw new ArgumentNullException("networkerFiles");
            }
            IntPtr ptr = CreateStringListInternal();
            if (ptr == IntPtr.Zero)
            {
                throw new InvalidOperationException("CreateStringListInternal() returned null ptr");
            }
            foreach (var item in networkerFiles)
            {
                if (item == null)
                {
                    throw new ArgumentException("networkerFiles cannot contain a null entry");
                }
                AddStringToListInternal(ptr, item);
            }
            AddNetworkerTargetInternal(ptr);
            FreeStringListInternal(ptr);
        }

        [DllImport("PLogDll.dll", EntryPoint = "AddTsmTarget", CallingConvention = CallingConvention.Cdecl)]
        static extern void AddTsmTargetInternal(IntPtr tsmFiles);
        /// <summary>
        /// Uses the same string-list steps as AddNetbackupTarget for its files.
        /// </summary>
        public void AddTsmTarget(string[] tsmFiles)
        {
            if (tsmFiles == null)
            {
                throw new ArgumentNullException("tsmFiles");
            }
            IntPtr ptr = CreateStringListInternal();
            if (ptr == IntPtr.Zero)
            {
                throw new InvalidOperationException("CreateStringListInternal() returned null ptr");
            }
            foreach (var item in tsmFiles)
            {
                if (item == null)
                {
                    throw new ArgumentException("tsmFiles cannot contain a null entry");
                }
                AddStringToListInternal(ptr, item);
            }
            AddTsmTargetInternal(ptr);
            FreeStringListInternal(ptr);
        }

        /// <summary>
        /// Both bools use the default P/Invoke marshaling of a 4-byte Win32 BOOL, and the duration
        /// is passed as unsigned ticks.
        /// </summary>
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void BeginCapture(bool useWebService, bool includeApps, ulong durationTicks);

        /// <summary>
        /// Start a collector run - this call returns immediately if the remote target is in
        /// an ADMIN role on its server.
        /// </summary>
        /// <param name="useWebService"><c>false</c>: run locally - preview recorder mode. <c>true</c>: run remotely over the network</param>
        /// <param name="includeApps">include the installed application list in the package file.</param>
        /// <param name="collectForDuration">how long should the collection be for</param>
        /// <remarks>
        /// <para>As of version 1.0.0.0 ssh is only used in a collect-only mode - this means Unix remote targets
        /// are always run with includeApps=false.</para>
        /// 
        /// <para>As of version 1.0.0.0 winrm on Windows Server 2003 is always run recordOnly=false.  Later versions
        /// of windows run the server is certain modes.  As we scale adhoc to the 500 target range, we will
        /// likely set server modes on each platform as a standard.</para>
        /// 
        /// <para>Subsequent calls to <see cref="StartCapture(bool, bool, TimeSpan)"/> immediately
        /// stop the previous collector run and delete all of it's data, and begin the new data
        /// collection.</para>
        /// </remarks>
        public void StartCapture(bool useWebService, bool includeApps, TimeSpan collectForDuration)
        {
            // Ticks are 100-nanosecond units, so one day is sent as 864,000,000,000. Per the
            // remarks, a second call replaces the run already in progress.
            BeginCapture(useWebService, includeApps, (ulong) collectForDuration.Ticks);
        }

        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void CancelCapture();
        /// <summary>
        /// Cancel a previously started collector run.
        /// </summary>
        /// <remarks>
        /// Call this function to cancel a collector run.  The callback <see cref="OnCollectorRunCompleted(int, string)"/>
        /// will be called on cancel just as it would if the collector run was completed without being cancelled.  The
        /// status parameter of that callback will be set accordingly.
        /// </remarks>
        public void CancelCollectorRun()
        {
            // The native cancel reports back through OnCollectorRunCompleted, the same callback as
            // a normal finish.
            CancelCapture();
        }

        /// <summary>
        /// Set the username and password for the target credential.  This operation will replace the current cached
        /// username and password with those provided.
        /// </summary>
        /// <remarks>
        /// If the user authentication was not successful this function will have to be called for a given target
        /// at least once more.
        /// 
        /// If <paramref name="password"/> is set to null, user credentials for the session will use the currently
        /// logged in user account
        /// </remarks>
        /// <param name="username">the username to send to the agent on the target system.</param>
        /// <param name="password">the password to send to the agent on the target system, or null.</param>
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        static extern void SetCredentials(string username, IntPtr password);
        /// <summary>
        /// The Windows form of the credentials. A null password is sent as a zero pointer, which
        /// the remarks define as using the logged-in account.
        /// </summary>
        public void SetTargetCredentials(string username, SecureString password)
        {
            if (username == null)
            {
                throw new ArgumentNullException("username");
            }
            if (password != null)
            {
                // SecureStringToGlobalAllocUnicode copies the secret into unmanaged memory.
                // ZeroFreeGlobalAllocUnicode wipes and releases it once native code has returned.
                IntPtr ptr = Marshal.SecureStringToGlobalAllocUnicode(password);
                SetCredentials(username, ptr);
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
            else
            {
                SetCredentials(username, IntPtr.Zero);
            }
        }

        [DllImport("PLogDll.dll", EntryPoint = "SetCredentialsLinux", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        static extern void SetCredentialsLinuxInternal(string username, IntPtr password, IntPtr sudo, string suUsername, IntPtr suPassword);
        /// <summary>
        /// The Unix form adds sudo and su secrets. Each SecureString is converted only when it is
        /// non-null and freed only when its pointer is nonzero, so any mix of nulls passes zero
        /// pointers for the missing ones.
        /// </summary>
        public void SetTargetCredentials(string username, SecureString password, SecureString sudoPassword, string suUsername, SecureString suPassword)
        {
            if (username == null)
            {
                throw new ArgumentNullException("username");
            }
            IntPtr passwordPtr = IntPtr.Zero;
            IntPtr sudoPasswordPtr = IntPtr.Zero;
            IntPtr suPasswordPtr = IntPtr.Zero;
            if (password != null)
            {
                passwordPtr = Marshal.SecureStringToGlobalAllocUnicode(password);
            }
            if (sudoPassword != null)
            {
                sudoPasswordPtr = Marshal.SecureStringToGlobalAllocUnicode(sudoPassword);
            }
            if (suPassword != null)
            {
                suPasswordPtr = Marshal.SecureStringToGlobalAllocUnicode(suPassword);
            }

            // suUsername is a plain string. With CharSet.Unicode, a null suUsername reaches native
            // code as a null pointer.
            SetCredentialsLinuxInternal(username, passwordPtr, sudoPasswordPtr, suUsername, suPasswordPtr);
            if (passwordPtr != IntPtr.Zero)
            {
                Marshal.ZeroFreeGlobalAllocUnicode(passwordPtr);
            }
            if (sudoPasswordPtr != IntPtr.Zero)
            {
                Marshal.ZeroFreeGlobalAllocUnicode(sudoPasswordPtr);
            }
            if (suPasswordPtr != IntPtr.Zero)
            {
                Marshal.ZeroFreeGlobalAllocUnicode(suPasswordPtr);
            }
        }

        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        static extern void SetSudoPassword(IntPtr password, bool useCached);
        /// <summary>
        /// A null password sends a zero pointer together with the useCached flag. A non-null
        /// password is copied to unmanaged memory and wiped right after the call.
        /// </summary>
        public void SetTargetSudoPassword(SecureString password, bool usedCached)
        {
            if (password != null)
            {
                IntPtr ptr = Marshal.SecureStringToGlobalAllocUnicode(password);
                SetSudoPassword(ptr, usedCached);
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
            else
            {
                SetSudoPassword(IntPtr.Zero, usedCached);
            }
        }

        /// <summary>
        /// Set's for a given VMware target that the client should not use the client SSL cert - the user selected to not use it.
        /// </summary>
        /// <param name="target">The target that we are doing the setting for.</param>
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void VmwareDoNotUseClientSslCert(IntPtr targetPtr);
        /// <summary>
        /// A null target throws, but a target whose handle was zeroed by CancelTargetConnection is
        /// skipped silently.
        /// </summary>
        public void SetVmwareTargetDoNotUseClientSslCert(Target target)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            if (target.Handle == IntPtr.Zero)
            {
                return;
            }
            VmwareDoNotUseClientSslCert(target.Handle);
        }

        /// <summary>
        /// Show a UI dialog box to the user, and allow them to select a client certificate for authentication.
        /// </summary>
        /// <param name="targetPtr">The VMware target in question</param>
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void ShowWindowsCredentialStoreAndLetUserPickSslClientCert(IntPtr targetPtr);
        /// <summary>
        /// Uses the same guard as SetVmwareTargetDoNotUseClientSslCert, then asks native code to
        /// show the certificate picker for this target.
        /// </summary>
        public void VmwareShowWindowsCredentialStoreAndLetUserPickSslClientCert(Target target)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            if (target.Handle == IntPtr.Zero)
            {
                return;
            }
            ShowWindowsCredentialStoreAndLetUserPickSslClientCert(target.Handle);
        }

        /// <summary>
        /// Open the .pfx filenames and attempt to load an SSL client certificate.
        /// </summary>
        /// <param name="target">The target this is applying to - the only way I see user specified certs applying
        /// is if the target is VMware.</param>
        /// <param name="filenames">A list of filenames that must exist on disk.</param>
        /// <returns>Is the filename list valid or not.</returns>
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        static extern int VmwareLoadCertsFromFilenames(IntPtr targetPtr, string[] filenames, int len);
        /// <summary>
        /// Unlike the previous two methods, a zero handle throws here rather than returning.
        /// </summary>
        public TargetManagerVmwareSetCertFromFilenamesResult VmwareLoadSslCertsFromFilenames(Target target, string[] filenames)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            if (filenames == null)
            {
                throw new ArgumentNullException("filenames");
            }
            if (target.Handle == IntPtr.Zero)
            {
                throw new InvalidOperationException("target.Handle cannot be null");
            }
            // The string array is marshaled as an array of UTF-16 pointers with its length passed
            // separately. The native int result is cast to
            // TargetManagerVmwareSetCertFromFilenamesResult unchecked.
            return (TargetManagerVmwareSetCertFromFilenamesResult) VmwareLoadCertsFromFilenames(target.Handle, filenames, filenames.Length);
        }

        /// <summary>
        /// Once attempted certs are successfully set, this attempts a reconnection to the server.
        /// </summary>
        /// <param name="target">The target to reconnect with.</param>
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void VmwareRetryConnection(IntPtr targetPtr);
        /// <summary>
        /// A zero handle throws, so a target cancelled through CancelTargetConnection cannot be
        /// retried with this call.
        /// </summary>
        public void VmwareRetryConnectionAfterSettingCerts(Target target)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            if (target.Handle == IntPtr.Zero)
            {
                throw new InvalidOperationException("target.Handle cannot be null");
            }
            VmwareRetryConnection(target.Handle);
        }

        /// <summary>
        /// Get the collector run name
        /// </summary>
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr GetCollectorRunName();
        /// <summary>
        /// Returns string.Empty for a zero pointer, while most other string getters in this class
        /// return null.
        /// </summary>
        public string GetCRName()
        {
            IntPtr ptr = GetCollectorRunName();
            if (ptr == IntPtr.Zero)
            {
                return string.Empty;
            }
            return MarshalString(ptr);
        }


        /// <summary>
        /// Remove disks - should be called before StartCollectorRun()
        /// </summary>
        /// <param name="disks">All array of disks.  A null element will cause an exception to be thrown.</param>
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void RemoveDevices(IntPtr[] devicePtrs, int len);
        /// <summary>
        /// A null array is a no-op. A null element throws NullReferenceException when its Handle is
        /// read, before anything is sent to native code.
        /// </summary>
        public void RemoveDisks(Disk[] disks)
        {
            if (disks == null)
            {
                return;
            }
            IntPtr[] ptrs = new IntPtr[disks.Length];
            for (int i = 0; i < ptrs.Length; i++)
            {
                ptrs[i] = disks[i].Handle;
            }
            // The handles are copied into a fresh IntPtr array in the same order as disks, with
            // the length passed separately.
            RemoveDevices(ptrs, ptrs.Length);
        }


        /// <summary>
        /// Every native string in this class goes through here. A zero pointer becomes null, and
        /// anything else is read as a NUL-terminated UTF-16 string copied into a managed string.
        /// </summary>
        private string MarshalString(IntPtr ptr)
        {
            if (ptr == IntPtr.Zero)
            {
                return null;
            }
            return Marshal.PtrToStringUni(ptr);
        }


        [DllImport("PLogDll.dll", EntryPoint = "IsSymapiDbSupported", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        static extern int IsSymapiDbSupportedInternal(string filename);
        /// <summary>
        /// Rejects null and missing files in managed code first, so native code only sees paths
        /// that existed at the moment of the check.
        /// </summary>
        public bool IsSymapiDbSupported(string filename)
        {
            if (filename == null)
            {
                throw new ArgumentNullException("filename");
            }
            if (!File.Exists(filename))
            {
                throw new FileNotFoundException(filename);
            }
            // Only a native 1 counts as supported.
            return IsSymapiDbSupportedInternal(filename) == 1;
        }

        [DllImport("PLogDll.dll", EntryPoint = "IsSymIdInDb", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        static extern int IsSymIdInDbInternal(string symId, string filename);
        /// <summary>
        /// filename is checked before symId, so when both are null the exception names filename.
        /// </summary>
        public bool IsSymIdInDb(string symId, string filename)
        {
            if (filename == null)
            {
                throw new ArgumentNullException("filename");
            }
            if (symId == null)
            {
                throw new ArgumentNullException("symId");
            }
            if (!File.Exists(filename))
            {
                throw new FileNotFoundException(filename);
            }
            return IsSymIdInDbInternal(symId, filename) == 1;

        }

        /// <summary>
        /// These four exports form a validator's lifecycle: allocate from a file, ask whether it is
        /// valid, read the symId, and free.
        /// </summary>
        [DllImport("PLogDll.dll", EntryPoint = "AllocVmaxTelemFileValidator", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        static extern IntPtr AllocVmaxTelemFileValidatorInternal(string filename);
        [DllImport("PLogDll.dll", EntryPoint = "FreeVmaxTelemFileValidator", CallingConvention = CallingConvention.Cdecl)]
        static extern void FreeVmaxTelemFileValidatorInternal(IntPtr ptr);
        [DllImport("PLogDll.dll", EntryPoint = "IsVmaxTelemFileValid", CallingConvention = CallingConvention.Cdecl)]
        static extern int IsVmaxTelemFileValidInternal(IntPtr ptr);
        [DllImport("PLogDll.dll", EntryPoint = "GetSymIdFromVmaxTelemValidator", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr GetSymIdFromVmaxTelemValidatorInternal(IntPtr ptr);

        /// <summary>
        /// Perform Vmax telemetry validation
        /// </summary>
        /// <param name="filename">filename that must already exist on disk</param>
        /// <param name="symId">out parameter that contains the symId the telemetry file is associated wtih, if the telemetry file is valid</param>
        /// <returns>true if the telemetry file is valid, else false</returns>
        /// <exception cref="System.ArgumentNullException">filename cannot be null</exception>
        /// <exception cref="System.IO.FileNotFoundException"><paramref name="filename"/> does not exist on disk</exception>
        public bool IsVmaxTelemetryFileValid(string filename, out string symId)
        {
            if (filename == null)
            {
                throw new ArgumentNullException("filename");
            }
            // symId is set to null first, so each normal return path leaves it assigned even when
            // the file turns out invalid.
            symId = null;
            if (!File.Exists(filename))
            {
                throw new FileNotFoundException(filename);
            }
            // A zero validator is reported as an invalid file (false), not as an exception.
            IntPtr p = AllocVmaxTelemFileValidatorInternal(filename);
            if (p == IntPtr.Zero)
            {
                return false;
            }
            // The try/finally frees the validator on both the valid and invalid paths, and also if
            // reading the symId throws.
            try
            {
                bool isValid = IsVmaxTelemFileValidInternal(p) == 1;
                if (isValid)
                {
                    // The symId is read while the validator still exists, and MarshalString copies
                    // it into a managed string before the finally block frees the validator.
                    symId = MarshalString(GetSymIdFromVmaxTelemValidatorInternal(p));
                }
                return isValid;
            }
            finally
            {
                FreeVmaxTelemFileValidatorInternal(p);
            }
        }

        /// <summary>
        /// The values are the native codes returned by GetAvamarValidation, which IsAvamarFileValid
        /// casts directly to this enum.
        /// </summary>
        public enum AvamarValidationStatus
        {
            PLOG_AVAMAR_FILE_VALID = 0,
            PLOG_AVAMAR_FILE_NOT_GZ = 1,
            PLOG_AVAMAR_FILE_NOT_SQL = 2,
            PLOG_AVAMAR_FILE_MISSING_ACTIVITIES = 3,
            PLOG_AVAMAR_FILE_MISSING = 4,
        }

        /// <summary>
        /// Check to see if an avamar or networker file is valid (database).
        /// </summary>
        /// <param name="filename">must be an avamar .sql.gz or networker .gz</param>
        /// <param name="errorMessage">out parameter that will be set with an error message if <paramref name="filename"/>
        /// was not valid</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="filename"/> was null</exception>
        /// <exception cref="System.IO.FileNotFoundException"><paramref name="filename"/> does not exist on disk</exception>
        public AvamarValidationStatus IsAvamarFileValid(string filename, out string errorMessage)
        {
            if (filename == null)
            {
                throw new ArgumentNullException("filename");
            }
            if (!File.Exists(filename))
            {
                throw new FileNotFoundException(string.Format("The file {0} was not found", filename));
            }
            // Unlike IsVmaxTelemetryFileValid, a zero validator here throws
            // InvalidOperationException instead of returning a failure status.
            IntPtr p = InitializeAvamarValidationInternal(filename);
            if (p == IntPtr.Zero)
            {
                throw new InvalidOperationException("Null ptr returned by avamar validation code");
            }
            try
            {
                // The native int is cast unchecked, so an unknown code still counts as not valid
                // and takes the error-message branch.
                AvamarValidationStatus res = (AvamarValidationStatus)GetAvamarValidationInternal(p);

                // The error message is fetched only for non-valid results. A valid file leaves
                // errorMessage null.
                if (res != AvamarValidationStatus.PLOG_AVAMAR_FILE_VALID)
                {
                    errorMessage = MarshalString(GetAvamarErrorMsgInternal(p));
                }
                else
                {
                    errorMessage = null;
                }
                return res;
            }
            finally
            {
                if (p != IntPtr.Zero)
                {
                    FreeAvamarValidationInternal(p);
                }
            }
        }

        [DllImport("PLogDll.dll", EntryPoint = "IsNarFileValid", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        static extern int IsNarFileValidInternal(string filename);
        /// <summary>
        /// Follows the pattern of IsSymapiDbSupported: null and existence checks, then only a
        /// native 1 counts as valid.
        /// </summary>
        public bool IsNarFileValid(string filename)
        {
            if (filename == null)
            {
                throw new ArgumentNullException("filename");
            }
            if (!File.Exists(filename))
            {
                throw new FileNotFoundException("filename");
            }
            return IsNarFileValidInternal(filename) == 1;
        }


        [DllImport("PLogDll.dll", EntryPoint = "IsCollectorLatest", CallingConvention = CallingConvention.Cdecl)]
        static extern int IsCollectorLatestInternal();
        [DllImport("PLogDll.dll", EntryPoint = "GetUrlForLatestCollectorDownloadPage", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr GetUrlForLatestCollectorDownloadPageInternal();
        /// <summary>
        /// An immutable result: Status and DownloadUrl are fixed in the constructor. DownloadUrl is
        /// set only for NEW_COLLECTOR_AVAILABLE.
        /// </summary>
        public class GetCollectorInfoResponse
        {
            public readonly STATUS Status;
            public readonly string DownloadUrl;
            /// <summary>
            /// These enum values are not the native status codes.
            /// OnGetCollectorInfoResponseInternal maps them by comparison, not by cast.
            /// </summary>
            public enum STATUS
            {
                FAILED_TO_GET_COLLECTOR_INFO = 0,
                NEW_COLLECTOR_AVAILABLE = 1,
                THIS_IS_LATEST_COLLECTOR = 2,
            }
            public GetCollectorInfoResponse(STATUS status, string url)
            {
                Status = status;
                DownloadUrl = url;
            }
        }
        /// <summary>
        /// Maps the native status to the managed enum. Native 1 means the check failed. For any
        /// other status, a second native call decides between the latest collector and a newer one.
        /// </summary>
        private void OnGetCollectorInfoResponseInternal(int status)
        {
            // Native status 1 maps to FAILED_TO_GET_COLLECTOR_INFO (enum value 0), with no URL.
            if (status == 1)
            {
                OnGetCollectorInfoResponse(new GetCollectorInfoResponse(GetCollectorInfoResponse.STATUS.FAILED_TO_GET_COLLECTOR_INFO, null));
                return;
            }
            // Only when the native status is not 1 is IsCollectorLatest asked, and its 1 maps to
            // THIS_IS_LATEST_COLLECTOR.
            if (IsCollectorLatestInternal() == 1)
            {
                OnGetCollectorInfoResponse(new GetCollectorInfoResponse(GetCollectorInfoResponse.STATUS.THIS_IS_LATEST_COLLECTOR, null));
                return;
            }
            // The download page URL is fetched only in this branch. It is null if the native
            // pointer is zero.
            OnGetCollectorInfoResponse(new GetCollectorInfoResponse(GetCollectorInfoResponse.STATUS.NEW_COLLECTOR_AVAILABLE, 
                            MarshalString(GetUrlForLatestCollectorDownloadPageInternal())));
        }

        [DllImport("PLogDll.dll", EntryPoint = "BeginAutoCheckForNewerCollector", CallingConvention = CallingConvention.Cdecl)]
        static extern void BeginAutoCheckForNewerCollectorInternal();
        public void BeginAutoCheckCollectorUpdate()
        {
            // Starts the native check and returns at once. The answer arrives through
            // OnGetCollectorInfoResponse by way of the internal bridge.
            BeginAutoCheckForNewerCollectorInternal();
        }

        /// <summary>
        /// The default does nothing, so without an override the result of
        /// BeginAutoCheckCollectorUpdate is dropped.
        /// </summary>
        public virtual void OnGetCollectorInfoResponse(GetCollectorInfoResponse response)
        {

        }
        /// <summary>
        /// The default answer is CANCEL, so native code gets CANCEL as an int unless a subclass
        /// overrides this.
        /// </summary>
        public virtual MessageBoxPromptResult OnPromptUserForUnityServicePassword(string targetDisplayName)
        {
            return MessageBoxPromptResult.CANCEL;
        }
        /// <summary>
        /// Marshals the target name, which may be null, and returns the handler's enum result as an
        /// int to native code.
        /// </summary>
        public int OnPromptUserForUnityServicePasswordInternal(IntPtr targetDisplayNamePtr)
        {
            String targetDisplayName = MarshalString(targetDisplayNamePtr);
            return (int)OnPromptUserForUnityServicePassword(targetDisplayName);
        }


        /// <summary>
        /// The default is CANCEL. An override that accepts would then normally call
        /// SetUnityArchiveRange with the range the user chose.
        /// </summary>
        public virtual MessageBoxPromptResult OnPromptForUnityArchiveRange(string targetDisplayName, DateTime begin, TimeSpan duration)
        {
            return MessageBoxPromptResult.CANCEL;
        }
        /// <summary>
        /// begin is read as UTC ticks and duration as TimeSpan ticks. For example, a duration of
        /// 864,000,000,000 is one day.
        /// </summary>
        public int OnPromptForUnityArchiveRangeInternal(IntPtr targetDisplayNamePtr, long begin, long duration)
        {
            String targetDisplayName = MarshalString(targetDisplayNamePtr);
            return (int)OnPromptForUnityArchiveRange(targetDisplayName, new DateTime(begin, DateTimeKind.Utc), new TimeSpan(duration));
        }

        [DllImport("PLogDll.dll", EntryPoint = "SetUnityServicePassword", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SetUnityServicePasswordInternal(IntPtr password);
        /// <summary>
        /// The same null and zero-pointer handling as SetTargetSudoPassword: null sends a zero
        /// pointer, and otherwise an unmanaged copy is wiped after the call.
        /// </summary>
        public void SetUnityServicePassword(SecureString password)
        {
            if (password != null)
            {
                IntPtr ptr = Marshal.SecureStringToGlobalAllocUnicode(password);
                SetUnityServicePasswordInternal(ptr);
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
            else
            {
                SetUnityServicePasswordInternal(IntPtr.Zero);
            }
        }

        [DllImport("PLogDll.dll", EntryPoint = "SetUnityArchiveRange", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SetUnityArchiveRangeInternal(long begin, long end);
        /// <summary>
        /// begin.Ticks is sent without any time-zone conversion. The prompt callback builds its
        /// begin as a UTC DateTime from the same kind of tick count. duration goes as TimeSpan
        /// ticks.
        /// </summary>
        public void SetUnityArchiveRange(DateTime begin, TimeSpan duration)
        {
            SetUnityArchiveRangeInternal(begin.Ticks, duration.Ticks);
        }

        /// <summary>
        /// Called from the constructor. It takes the single delegate that is registered before the
        /// target manager exists.
        /// </summary>
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void InitializePLogLibrary(UnhandledExceptionHandler handler);
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void InitializePLogThread();
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ShutdownPLogThread();
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CloseTargetManager();
        /// <summary>
        /// The order of these parameters is the native callback table. Each delegate type carries a
        /// Cdecl UnmanagedFunctionPointer attribute, and the managed caller must pass its fields in
        /// this exact order.
        /// </summary>
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void InitializeTargetManager(int runFlags,
                         [MarshalAs(UnmanagedType.LPWStr)] string wmiList,
                         [MarshalAs(UnmanagedType.LPWStr)] string sshList,
                         OnTargetManagerFatalErrorHandler onTargetManagerFatalErrorHandler,
                         OnTargetManagerShutdownHandler onTargetManagerShutdownHandler,
                         OnTargetManagerCollectorRunCompletedHandler onTargetManagerCollectorRunCompleted,
                         OnNewDeviceHandler onNewDeviceHandler,
                         OnNewPollResultsHandler newPollResultsHandler,
                         OnRunFromPreviouslySavedConfigHandler onRunFromPreviouslySavedConfig,
                         OnPromptToReallyQuitWhenCancelledErrantTargetInRunFromListHandler onPromptToReallyQuitWhenCancelledErrantTargetInRunFromList,
                         OnPromptToReallyQuitWhenCancelledErrantTargetHandler onPromptToReallyQuitWhenCancelledErrantTarget,
                         OnConnectingToTargetHandler onConnectingToTarget,
                         OnConnectingToTargetChangedHandler onConnectingToTargetChanged,
                         OnConnectingToTargetCompleteHandler onConnectingToTargetComplete,
                         OnConnectingToTargetCancelledHandler onConnectingToTargetCancelled,
                         OnConnectingToTargetProgressUpdateHandler onConnectingToTargetProgressUpdate,
                         OnPromptUserForCredentialsHandler onPromptUserForCredentials,
                         OnPromptUserForSudoPasswordHandler onPromptUserForSudoPasswordHandler,
                         OnCommunicationErrorDuringCollectorRunHandler onCommunicationErrorDuringCollectorRunHandler,
                         OnVmwareTargetRequiresClientSslCertificateHandler onVmwareRequiresClientSslCertificate,
                         OnCommunicationErrorDuringDiscoveryHandler onCommunicationErrorDuringDiscoveryHandler,
                         OnDuplicateTargetDuringDiscovery onDuplicateTargetDuringDiscovery,
                         OnVmwareClusterSelectionHandler onVmwareClusterSelection,
                         OnOnNeedNewTempFolder onOnNeedNewTempFolder,
                         OnWebServiceFailed onWebServiceFailed,
                         OnPromptUserForADCredentials onPromptUserForADCredentials,
                         OnDisplayADErrorMessage onDisplayADErrorMessage,
                         OnADScanComplete onADScanComplete,
                         OnAdAutoAddTargetsComplete onAdAutoAddTargetsComplete,
                         OnStartingCollectorRun onStartingCollectorRun,
                         OnSiokitPackageFileProgressType onSiokitPackageFileProgress,
                         OnSiokitPackageFileCompleteType onSiokitPackageFileComplete,
                         OnSiokitPackageFileErrorType onSiokitPackageFileError,
                         OnUploaderWebApiProgressType onUploaderWebApiProgress,
                         OnUploaderWebApiCompleteType onUploaderWebApiComplete,
                         OnUploaderWebApiErrorType onUploaderWebApiError,
                         OnPromptUserForUnityServicePasswordType onPromptUserForUnityServicePassword,
                         OnPromptForUnityArchiveRangeType onPromptForUnityArchiveRangeType,
                         OnGetCollectorInfoResponseType onGetCollectorInfoResponseType);
        /// <summary>
        /// Test-flag strings are passed as explicit LPWStr, matching CharSet.Unicode.
        /// </summary>
        [DllImport("PLogDll.dll", EntryPoint = "SetTestFlag", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern void SetTestFlagInternal([MarshalAs(UnmanagedType.LPWStr)] string testFlag);
        [DllImport("PLogDll.dll", EntryPoint = "IsTestFlagSet", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsTestFlagSetInternal([MarshalAs(UnmanagedType.LPWStr)] string testFlag);
        [DllImport("PLogDll.dll", EntryPoint = "ChangeWorkingDirectory", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern void ChangeWorkingDirectoryInternal([MarshalAs(UnmanagedType.LPWStr)] string path);
        [DllImport("PLogDll.dll", EntryPoint = "ToggleConfigFile", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ToggleConfigFileInternal(int save);
        [DllImport("PLogDll.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern void SetLanguage([MarshalAs(UnmanagedType.LPWStr)] string langCode);
        /// <summary>
        /// The next run of exports reads device, machine and network data from the pointers that
        /// OnNewDeviceCallback receives.
        /// </summary>
        [DllImport("PLogDll.dll", EntryPoint = "GetListPtrForCollectorInfos", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetListPtrForCollectorInfosInternal();
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetCountOfNewDevices(IntPtr newDeviceListPtr);
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetNewDeviceHandleFromList(IntPtr newDeviceListPtr, int index);
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void GetDeviceFromHandle(IntPtr devicePtr, ref DeviceStruct deviceStruct);
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void GetMachineFromHandle(IntPtr machinePtr, ref MachineStruct machineStruct);
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void GetNetworkInterfaceByIndex(IntPtr machinePtr, int index, ref NetworkInterfaceStruct networkInterfaceStruct);
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetNumberOfNetworkInterfaces(IntPtr machinePtr);
        /// <summary>
        /// Returns a native UTF-16 pointer, which callers pass through MarshalString.
        /// </summary>
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetTargetName(IntPtr targetPtr);
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetTargetStatus(IntPtr targetPtr);
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetTargetProtocol(IntPtr targetPtr);
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsTargetLocal(IntPtr targetPtr);
        /// <summary>
        /// A count followed by indexed access. GetTargets and the two count methods walk indexes 0
        /// through count - 1.
        /// </summary>
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetNumberOfTargets();
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetTargetAt(int index);
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ClearAllTargets();
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void AddLocalSystem();
        [DllImport("PLogDll.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern void AddRemoteTargetServer(string address, int protocol, int options);
        /// <summary>
        /// Its int result is ignored by CancelTargetConnection.
        /// </summary>
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CancelConnection(IntPtr targetPtr);
        /// <summary>
        /// Read in OnNewPollResultsCallback, where 0, 1 and anything else map to three
        /// WebServiceStatus values.
        /// </summary>
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetWebServiceStatus();
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetTargetFromPollResults(IntPtr pollResultsPtr);
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetNumberOfDevicePollResults(IntPtr pollResultsPtr);
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void GetDiskPollResultByIndex(IntPtr pollResultsPtr, int index, ref DiskPollResultStruct diskPollResultStruct);
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetNumberOfMachinePollResults(IntPtr pollResultsPtr);
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void GetMachinePollResultByIndex(IntPtr pollResultsPtr, int index, ref MachinePollResultStruct machinePollResultStruct);
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetNumberOfNetworkPollResults(IntPtr pollResultsPtr);
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void GetNetworkPollResultByIndex(IntPtr pollResultsPtr, int index, ref NetworkPollResultStruct networkPollResultStruct);
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern ulong GetTimeRemainingInCollection();
        /// <summary>
        /// A native string list is built in three steps, create, add, free, and every list-taking
        /// method in this class runs all three around a single native call.
        /// </summary>
        [DllImport("PLogDll.dll", EntryPoint = "CreateStringList", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CreateStringListInternal();
        [DllImport("PLogDll.dll", EntryPoint = "AddStringToList", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern void AddStringToListInternal(IntPtr list, string str);
        [DllImport("PLogDll.dll", EntryPoint = "FreeStringList", CallingConvention = CallingConvention.Cdecl)]
        private static extern void FreeStringListInternal(IntPtr list);
        [DllImport("PLogDll.dll", EntryPoint = "UploadSiokits", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern void UploadSiokitsInternal(IntPtr stringList, string projectName);
        [DllImport("PLogDll.dll", EntryPoint = "BeginUploadingTargetDataToWebApi", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern void BeginUploadingTargetDataToWebApiInternal(string projectName);
        [DllImport("PLogDll.dll", EntryPoint = "ResumeTargetLoop", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ResumeTargetLoopInternal();
        [DllImport("PLogDll.dll", EntryPoint = "RetryTargetLoop", CallingConvention = CallingConvention.Cdecl)]
        private static extern void RetryTargetLoopInternal();
        /// <summary>
        /// The validator lifecycle for IsAvamarFileValid: initialize, read the status, read the
        /// error message, free.
        /// </summary>
        [DllImport("PLogDll.dll", EntryPoint = "InitializeAvamarValidation", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr InitializeAvamarValidationInternal(string filename);
        [DllImport("PLogDll.dll", EntryPoint = "GetAvamarValidation", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetAvamarValidationInternal(IntPtr ptr);
        [DllImport("PLogDll.dll", EntryPoint = "GetAvamarErrorMsg", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetAvamarErrorMsgInternal(IntPtr ptr);
        [DllImport("PLogDll.dll", EntryPoint = "FreeAvamarValidation", CallingConvention = CallingConvention.Cdecl)]
        private static extern void FreeAvamarValidationInternal(IntPtr ptr);

        /// <summary>
        /// Used by the constructor and by LogInfo. LogError uses TraceError below.
        /// </summary>
        [DllImport("PLogDll.dll", CharSet=CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern void TraceInfo([MarshalAs(UnmanagedType.LPWStr)] string msg);
        [DllImport("PLogDll.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern void TraceError([MarshalAs(UnmanagedType.LPWStr)] string msg);
        [DllImport("PLogDll.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern void SetMetaFilePublicKey(string publicKeyPem);
        /// <summary>
        /// Returns nonzero on success, which LoadMetaFromFile turns into true.
        /// </summary>
        [DllImport("PLogDll.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LoadMetaFileFromFile([MarshalAs(UnmanagedType.LPWStr)] string filename);
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int LoadMetaFromEmbedded();
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsMetaInitialized();
        /// <summary>
        /// Returns a tick count that GetMetaClientCertExpirationDate wraps as a UTC DateTime.
        /// </summary>
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern long GetClientCertExpiration();
        [DllImport("PLogDll.dll", CharSet=CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetMetaFirstName();
        [DllImport("PLogDll.dll", CharSet=CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetMetaLastName();
        [DllImport("PLogDll.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetMetaCompany();

        [DllImport("PLogDll.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetMetaWebServiceUrl();

        [DllImport("PLogDll.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetMetaAppUrl();

        [DllImport("PLogDll.dll", CharSet=CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetMetaManagedFirstName();
        [DllImport("PLogDll.dll", CharSet=CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetMetaManagedLastName();
        [DllImport("PLogDll.dll", CharSet=CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetMetaManagedCompany();
        [DllImport("PLogDll.dll", CharSet=CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetMetaManagedEmail();
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetMetaCollectorId();
        /// <summary>
        /// Returned to callers as a raw IntPtr by GetMetaFileRsaKey, without marshaling.
        /// </summary>
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetMetaRsaKey();
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsDemoCollector();
        [DllImport("PLogDll.dll", EntryPoint = "IsOemRestricted", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsOemRestrictedInternal();

        /// <summary>
        /// Nonzero means a logo is present. The length and pointer exports below are read
        /// separately.
        /// </summary>
        [DllImport("PLogDll.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsLogo();
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetLogoLength();
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetLogoPtr();

        /// <summary>
        /// A count plus an indexed getter, combined by GetMetaDefaultAssetTypes.
        /// </summary>
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetCountOfDefaultAssetTypes();
        [DllImport("PLogDll.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetDefaultAssetType(int index);
        [DllImport("PLogDll.dll", CallingConvention=CallingConvention.Cdecl)]
        private static extern IntPtr GetMachineName(IntPtr machinePtr);
        [DllImport("PLogDll.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetDllVersion();

        /// <summary>
        /// Note the parameter order: the server comes before the domain.
        /// </summary>
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern void PerformActiveDirectorySearch(string adServer, string adDomain, int promptUserForCreds, int serversOnly);
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void AutoConnectToActiveDirectorySystems(IntPtr listActiveDirectorySystemPtr);
        /// <summary>
        /// Shared by both directory callbacks: the scan list and the auto-connect status list are
        /// read with the same count and struct getters.
        /// </summary>
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetActiveDirectorySystemListCount(IntPtr listActiveDirectorySystemPtr);
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void GetActiveDirectorySystem(IntPtr listActiveDirectorySystemPtr, int index, ref ActiveDirectorySystemStruct adSystemStruct);
        /// <summary>
        /// Writes one slot's struct back by index. StartAutoConnectToActiveDirectorySystems fills
        /// only TryToAutoConnect before calling it.
        /// </summary>
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SetActiveDirectorySystem(IntPtr listActiveDirectorySystemPtr, int index, ref ActiveDirectorySystemStruct adSystemStruct);

        /// <summary>
        /// reuseManifest is an int flag, and the file name is UTF-16.
        /// </summary>
        [DllImport("PLogDll.dll", EntryPoint = "BeginCreatingSiokitPackageFile", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern void BeginCreatingSiokitPackageFileInternal(string filename, int reuseManifest);
        /// <summary>
        /// ReadPreviousConfigFile makes three calls: read the header struct, count the targets,
        /// then fetch each target by index.
        /// </summary>
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int ReadConfigFile(ref ConfigFileStruct configFileStruct, int readFromStdin);
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetNumberOfTargetsFromConfig();
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void GetConfigFileTarget(int index, ref ConfigFileTargetStruct configFileTargetStruct);

        /// <summary>
        /// A sequential layout, so field order and int sizes must match the native struct. The
        /// flags are ints, where nonzero means true.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct ConfigFileStruct
        {
            public int DurationDays;
            public int DurationHours;
            public int IncludeInstalledApps;
            public int UseWebService;
            public int Anonymize;
            public int SmokeTest;
        }

        /// <summary>
        /// Both fields are native UTF-16 pointers. A zero in either becomes null after
        /// MarshalString.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet= CharSet.Unicode)]
        private struct ConfigFileTargetStruct
        {
            public IntPtr Type;
            public IntPtr Address;
        }


        /// <summary>
        /// Read by OnVmwareClusterSelectionCallback to build the descriptor array, and the
        /// selection setter writes it back per index.
        /// </summary>
        [DllImport("PLogDll.dll", CallingConvention=CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern int GetVmwareClusterCount(IntPtr vmwareClustersPtr);
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void GetVMwareClusterDescriptor(IntPtr vmwareClustersPtr, int index, ref VMwareClusterDescriptorStruct vmwareClusterDescriptorStruct);
        [DllImport("PLogDll.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SetVMwareClusterDescriptorSelection(IntPtr vmwareClustersPtr, int index, int selected);
        
        /// <summary>
        /// Four string pointers and an int selection flag in native field order. Selected nonzero
        /// becomes true.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct VMwareClusterDescriptorStruct
        {
            public IntPtr DatacenterName;
            public IntPtr ClusterName;
            public IntPtr MorValue;
            public IntPtr MorType;
            public int Selected;
        }

#region delegate definitions

        /// <summary>
        /// Every callback delegate type is Cdecl to match the native exports. Those with string
        /// parameters add CharSet.Unicode so strings arrive as UTF-16.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void UnhandledExceptionHandler();
        
        /// <summary>
        /// No parameters. Native code calls it once the target manager has finished shutting down.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnTargetManagerShutdownHandler();
        /// <summary>
        /// Call when the target manager has been shut down.
        /// </summary>
        protected virtual void OnTargetManagerShutdown()
        {
            // Logs first, then releases the wait. Overrides must call this base method, or
            // WaitUntilTargetManagerIsShutdown never returns.
            LogInfo("OnTargetManagerShutdown()");
            _waitUntilShutdown.Set();
        }

        /// <summary>
        /// The filename arrives already marshaled as a Unicode string.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private delegate void OnTargetManagerCollectorRunCompletedHandler(int status, string filename);
        /// <summary>
        /// The default does nothing. Per the remarks on CancelCollectorRun, both cancel and normal
        /// completion land here, told apart by status.
        /// </summary>
        protected virtual void OnCollectorRunCompleted(int status, string filename)
        {

        }


        /// <summary>
        /// Native code passes the target pointer and a list of new devices, which
        /// OnNewDeviceCallback turns into Disk objects.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnNewDeviceHandler(IntPtr targetPtr, IntPtr listOfNewDevices);
        /// <summary>
        /// A single opaque pointer. OnNewPollResultsCallback reads the target and the statuses from
        /// it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnNewPollResultsHandler(IntPtr pollResultsPtr);
        /// <summary>
        /// Receives the disk array built in OnNewDeviceCallback. Slots for skipped devices are
        /// null.
        /// </summary>
        protected abstract void OnDisksDiscovered(Disk[] disks);
        /// <summary>
        /// Receives one TargetProgressReport per poll-results callback.
        /// </summary>
        protected abstract void OnTargetProgressReport(TargetProgressReport report);


        /// <summary>
        /// errorHandle is part of the native signature but is not forwarded to the managed handler.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private delegate void OnTargetManagerFatalErrorHandler(int errorCode, string errorTitle, string errorBody, IntPtr errorHandle);
        protected abstract void OnTargetManagerFatalError(TargetManagerErrorType errorType, string title, string body);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int OnRunFromPreviouslySavedConfigHandler();
        
        /// <summary>
        /// The enum result is cast to int for native code, so its values must match what native
        /// code expects.
        /// </summary>
        protected abstract MessageBoxPromptResult OnRunFromPreviouslyInstalledConfig();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int OnPromptToReallyQuitWhenCancelledErrantTargetInRunFromListHandler();
        
        /// <summary>
        /// Called through a bridge that casts the result to int, with no arguments from native
        /// code.
        /// </summary>
        protected abstract MessageBoxPromptResultQuitContinue OnPromptToReallyQuitWhenCancelledErrantTargetInRunFromList();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int OnPromptToReallyQuitWhenCancelledErrantTargetHandler();
        /// <summary>
        /// Bridged like the run-from-list prompt above, returning a quit-or-continue choice as an
        /// int.
        /// </summary>
        protected abstract MessageBoxPromptResultQuitContinue OnPromptToReallyQuitWhenCancelledErrantTarget();

        /// <summary>
        /// Call when an remote target is about to be connected to - remote connections can be a multi-part
        /// process, and usually require a userid and password.
        /// </summary>
        /// <param name="targetDisplayName">display name of the target we are attempting to connect to</param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private delegate void OnConnectingToTargetHandler(string targetDisplayName, IntPtr targetPtr);
        /// <summary>
        /// Receives the cached Target for the pointer. The call is skipped when the user already
        /// cancelled this target.
        /// </summary>
        protected abstract void OnConnectingToTarget(Target target);

        /// <summary>
        /// Carries an old and a new pointer for the same target, so the managed Target can follow
        /// its native object.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnConnectingToTargetChangedHandler(IntPtr oldPtr, IntPtr targetPtr);

        /// <summary>
        /// Call when connection to Windows/SSH target is complete meaning the discovery process is finished and
        /// it is time to initialize all collectors, or an error occurred.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnConnectingToTargetCompleteHandler(IntPtr targetPtr, int isError);
        /// <summary>
        /// isError arrives as an int, and any nonzero value gives true.
        /// </summary>
        protected abstract void OnConnectingToTargetComplete(Target target, bool isError);

        /// <summary>
        /// Call when user chose to cancel the connection process
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnConnectingToTargetCancelledHandler(IntPtr targetPtr);
        /// <summary>
        /// Called at most once per Target through this path, because the bridge sets
        /// WasConnectionCancelledByUser before calling it.
        /// </summary>
        protected abstract void OnConnectingToTargetCancelled(Target target);


        /// <summary>
        /// Call this function when there is a stage change in the process of connecting with a Windows/SSH target.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private delegate void OnConnectingToTargetProgressUpdateHandler(IntPtr targetPtr, string display, int stage, int total);
        /// <summary>
        /// stage and total are passed through unchanged from native code.
        /// </summary>
        protected abstract void OnConnectingToTargetProgressUpdate(Target target, string display, int stage, int total);


        /// <summary>
        /// cachedPassword is an int flag and protocol a raw int. The bridge turns them into bool
        /// and TargetProtocol.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private delegate int OnPromptUserForCredentialsHandler(string targetDisplayName, int protocol, string cachedUsername, int cachedPassword);
        /// <summary>
        /// The returned enum goes back to native code as an int.
        /// </summary>
        protected abstract MessageBoxPromptResult OnPromptUserForCredentials(string targetDisplayName, TargetProtocol protocol, string cachedUsername, bool isPasswordCached);

        /// <summary>
        /// linux target only, prompt for the sudo password -
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private delegate int OnPromptUserForSudoPasswordHandler(string targetDisplayName, int cachedPassword);
        /// <summary>
        /// Only whether a sudo password is already cached is passed, as a bool.
        /// </summary>
        protected abstract MessageBoxPromptResult OnPromptUserForSudoPassword(string targetDisplayName, bool isSudoPasswordCached);
        
        /// <summary>
        /// Takes a target pointer only. A zero pointer is dropped by the bridge.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnCommunicationErrorDuringCollectorRunHandler(IntPtr targetPtr);
        /// <summary>
        /// Delivered even for targets the user cancelled. This bridge does not check
        /// WasConnectionCancelledByUser.
        /// </summary>
        protected abstract void OnCommunicationErrorDuringCollectorRun(Target target);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        /// <summary>
        /// When a target tries to connect, we test to see if it is an ESX or vCenter, and if so prompt the
        /// user to see if they've specified an SSL cert path.
        /// </summary>
        /// <param name="targetPtr">A target.</param>
        /// <returns>If true (non-zero) then yes, the target needs an SSL client cert specified in order to connect properly.</returns>
        private delegate int OnVmwareTargetRequiresClientSslCertificateHandler(IntPtr targetPtr);
        /// <summary>
        /// Returning true is sent to native code as 1, and false as 0.
        /// </summary>
        protected abstract bool OnVmwareTargetRequiresClientSslCertificate(Target target);

        /// <summary>
        /// A target pointer plus a title, body and code, all forwarded as they are apart from the
        /// pointer lookup.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private delegate void OnCommunicationErrorDuringDiscoveryHandler(IntPtr targetPtr, string title, string body, int code);
        /// <summary>
        /// Skipped for targets whose connection the user cancelled.
        /// </summary>
        protected abstract void OnCommunicationErrorDuringDiscovery(Target target, string title, string body, int code);

        /// <summary>
        /// Callback to determine if the target already exists
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private delegate void OnDuplicateTargetDuringDiscovery(IntPtr targetPtr, string title, string body);
        /// <summary>
        /// When you connect to vCenter/ESXi, it duplicates the SetTreeIp and gets the server twice
        /// </summary>
        protected virtual void OnDuplicateTargetErrorDuringDiscovery(Target duplicate, string title, string error)
        {
        }


        /// <summary>
        /// Returns an int that is the cast MessageBoxPromptResultOkCancel from the handler, or 0
        /// when the target pointer is zero.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int OnVmwareClusterSelectionHandler(IntPtr targetPtr, IntPtr vmwareClustersPtr);
        /// <summary>
        /// The clusters array may be edited in place. Its Selected values are copied back to native
        /// code only when the result is OK.
        /// </summary>
        protected abstract MessageBoxPromptResultOkCancel OnVmwareClusterSelection(Target target, VmwareClusterDescriptor[] clusters);

        /// <summary>
        /// The returned string is marshaled back to native code as Unicode. reason is an int that
        /// the bridge casts to NewTempFolderReason.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private delegate string OnOnNeedNewTempFolder(int reason, string title, string body);
        /// <summary>
        /// A thin bridge that casts reason without a range check and returns the subclass's string
        /// unchanged, null included.
        /// </summary>
        protected string OnNeedToPickNewTempFolderCallback(int reason, string title, string body)
        {
            return OnNeedToPickNewTempFolder((NewTempFolderReason)reason, title, body);
        }
        protected abstract string OnNeedToPickNewTempFolder(NewTempFolderReason reason, string title, string body);


        /// <summary>
        /// Both strings are already marshaled, and there is no reply to native code.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private delegate void OnWebServiceFailed(string title, string body);
        protected abstract void OnIokitFileCreatedButWebServiceFailed(string title, string body);

        /// <summary>
        /// isPasswordCached is an int flag, and nonzero becomes true in the bridge.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private delegate int OnPromptUserForADCredentials(string username, int isPasswordCached);
        protected abstract MessageBoxPromptResult OnPromptUserForActiveDirectoryCredentials(string cachedUsername, bool passwordIsCached);
        
        /// <summary>
        /// A title and body only, forwarded to OnDisplayActiveDirectorySearchFatalError.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private delegate void OnDisplayADErrorMessage(string title, string body);
        protected abstract void OnDisplayActiveDirectorySearchFatalError(string title, string body);

        /// <summary>
        /// When the Active Directory scan is complete, this call back is called
        /// </summary>
        /// <param name="scanResults"></param>
        protected abstract void OnActiveDirectoryScanComplete(ActiveDirectoryScanResults scanResults);


        /// <summary>
        /// When the Active Directory auto connect is complete, this call back is called.
        /// </summary>
        /// <param name="scanResults"></param>
        protected abstract void OnActiveDirectoryAutoConnectComplete(ActiveDirectoryScanResults scanResults);


        /// <summary>
        /// Receives the native list of discovered systems. That pointer becomes the Handle of the
        /// managed results.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private delegate void OnADScanComplete(IntPtr listActiveDirectorySystemPtr);
        /// <summary>
        /// Builds one description per native entry and stores the native list pointer as the
        /// result's Handle, so StartAutoConnectToActiveDirectorySystems can write choices back to
        /// the same list.
        /// </summary>
        private void OnADScanCompleteCallback(IntPtr listActiveDirectorySystemPtr)
        {
            // A zero list produces no result object and no call to OnActiveDirectoryScanComplete.
            if (listActiveDirectorySystemPtr == IntPtr.Zero)
            {
                return;
            }
            // A negative count is likewise dropped silently. A count of 0 still reports an empty
            // Servers array.
            int count = GetActiveDirectorySystemListCount(listActiveDirectorySystemPtr);
            if (count < 0)
            {
                return;
            }

            ActiveDirectoryScanResults scanResults = new ActiveDirectoryScanResults();
            ServerDescriptionFromActiveDirectory[] items = new ServerDescriptionFromActiveDirectory[count];
            scanResults.Servers = items;
            // Keeping the native pointer is what lets this result set be used for auto-connect
            // until the next ScanActiveDirectory zeroes it.
            scanResults.Handle = listActiveDirectorySystemPtr;

            for (int i = 0; i < count; i++)
            {
                ActiveDirectorySystemStruct adSystem = new ActiveDirectorySystemStruct();
                GetActiveDirectorySystem(listActiveDirectorySystemPtr, i, ref adSystem);

                ServerDescriptionFromActiveDirectory server = new ServerDescriptionFromActiveDirectory();
                server.DidConnectionFail = false;
                server.Hostname = MarshalString(adSystem.Hostname);
                server.Index = i;
                server.Name = MarshalString(adSystem.Name);
                server.OperatingSystem = MarshalString(adSystem.OperatingSystem);
                server.ScanResults = scanResults;
                server.Status = string.Empty;
                // Every server starts unselected, so auto-connect tries no server unless the
                // client sets TryToAutoConnectThisServer first.
                server.TryToAutoConnectThisServer = false;
                server.WasConnectionAttempted = false;
                items[i] = server;
            }
            // The result set is recorded before the handler runs, so a ScanActiveDirectory started
            // from inside the handler invalidates it as well.
            _scanResults.Add(scanResults);
            OnActiveDirectoryScanComplete(scanResults);
        }

        /// <summary>
        /// The list has the same struct shape as a scan list, but its Status, attempt and failure
        /// fields are also read.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private delegate void OnAdAutoAddTargetsComplete(IntPtr listServerStatusPtr);
        /// <summary>
        /// Turns the native status list into a result set whose Handle is zero. That set reports
        /// outcomes but cannot be passed back to StartAutoConnectToActiveDirectorySystems.
        /// </summary>
        private void OnAdAutoAddTargetsCompleteCallback(IntPtr listServerStatusPtr)
        {
            if (listServerStatusPtr == IntPtr.Zero)
            {
                return;
            }
            int count = GetActiveDirectorySystemListCount(listServerStatusPtr);
            if (count < 0)
            {
                return;
            }

            ActiveDirectoryScanResults scanResults = new ActiveDirectoryScanResults();
            ServerDescriptionFromActiveDirectory[] items = new ServerDescriptionFromActiveDirectory[count];
            scanResults.Servers = items;
            // A zero handle makes StartAutoConnectToActiveDirectorySystems throw for this set. It
            // is also not added to _scanResults.
            scanResults.Handle = IntPtr.Zero;


            for (int i = 0; i < count; i++)
            {
                ActiveDirectorySystemStruct adSystem = new ActiveDirectorySystemStruct();
                GetActiveDirectorySystem(listServerStatusPtr, i, ref adSystem);

                ServerDescriptionFromActiveDirectory server = new ServerDescriptionFromActiveDirectory();
                // Unlike the scan callback, this callback reads the native attempt and failure
                // flags, where nonzero means true.
                server.DidConnectionFail = adSystem.DidConnectionFail != 0;
                server.Hostname = MarshalString(adSystem.Hostname);
                server.Index = i;
                server.Name = MarshalString(adSystem.Name);
                server.OperatingSystem = MarshalString(adSystem.OperatingSystem);
                server.ScanResults = scanResults;
                server.Status = MarshalString(adSystem.Status);
                server.TryToAutoConnectThisServer = false;
                server.WasConnectionAttempted = adSystem.WasConnectionAttempted != 0;

                // Only servers that were attempted and did not fail get a ConnectedTarget. The
                // others leave it unset.
                if (server.WasConnectionAttempted && !server.DidConnectionFail)
                {
                    if (adSystem.ConnectedTargetPtr == IntPtr.Zero)
                    {
                        throw new InvalidOperationException("adSystem.ConnectetTargetPtr cannot be null if the connection succeeded!");
                    }
                    // FetchTarget returns the cached Target for the pointer, or creates and caches
                    // one, so the same object appears in GetTargets.
                    server.ConnectedTarget = FetchTarget(adSystem.ConnectedTargetPtr);
                }
                items[i] = server;
            }
            // Handed straight to the handler, after a throw for any successful entry that had no
            // target pointer.
            OnActiveDirectoryAutoConnectComplete(scanResults);
        }

        /// <summary>
        /// The flag is an int and the duration a signed tick count.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnStartingCollectorRun(int willConnectToWebService, long durationTicks);
        protected virtual void OnCollectorRunStarted(bool willConnectToWebService, TimeSpan duration)
        {

        }
        /// <summary>
        /// Any nonzero flag becomes true, and the ticks become a TimeSpan. For example,
        /// 36,000,000,000 is one hour.
        /// </summary>
        private void OnCollectorRunStartedInternal(int willConnectToWebService, long durationTicks)
        {
            OnCollectorRunStarted(willConnectToWebService != 0 ? true : false, new TimeSpan(durationTicks));
        }

        /// <summary>
        /// Builds one TargetProgressReport per poll. Only the target and the statuses are read
        /// here, not the per-device figures.
        /// </summary>
        private void OnNewPollResultsCallback(IntPtr pollResults)
        {
            if (pollResults == IntPtr.Zero)
            {
                return;
            }
            GetTimeRemainingInCollection();
            TargetProgressReport report = new TargetProgressReport();
            // Starts as connected. Only the target status check below can change it to
            // TARGET_ERROR.
            report.TargetStatus = TargetStatus.TARGET_CONNECTED;
            // Native 0 maps to WEBSERVICE_NOT_USED and 1 to WEBSERVICE_CONNECTED. Any other value,
            // negative ones included, maps to WEBSERVICE_DROPPED.
            int webServiceStatus = GetWebServiceStatus();
            if (webServiceStatus == 0)
            {
                report.WebServiceStatus = WebServiceStatus.WEBSERVICE_NOT_USED;
            }
            else if (webServiceStatus == 1)
            {
                report.WebServiceStatus = WebServiceStatus.WEBSERVICE_CONNECTED;
            }
            else
            {
                report.WebServiceStatus = WebServiceStatus.WEBSERVICE_DROPPED;
            }
            Target target = null;
            IntPtr targetPtr = GetTargetFromPollResults(pollResults);
            // Unlike FetchTarget, this lookup never creates a Target. A pointer not already cached
            // throws InvalidOperationException.
            if (!_targets.TryGetValue(targetPtr, out target))
            {
                throw new InvalidOperationException("OnNewPollResultsCallback(): Unknown target handle.");
            }
            report.Target = target;
            if (target != null)
            {
                int targetStatus = GetTargetStatus(target.Handle);
                // Native target status 4 or 5 marks the report as TARGET_ERROR. Every other value
                // leaves TARGET_CONNECTED.
                if (targetStatus == 4 || targetStatus == 5)
                {
                    report.TargetStatus = TargetStatus.TARGET_ERROR;
                }
            }
            // The handler gets the report once, after all fields are set.
            OnTargetProgressReport(report);
        }

        /// <summary>
        /// Turns a native list of new devices into Disk objects. It builds or reuses a Server per
        /// machine pointer and records every object in the id-keyed maps.
        /// </summary>
        private void OnNewDeviceCallback(IntPtr targetPtr, IntPtr newDeviceListPtr)
        {
            if (targetPtr == IntPtr.Zero)
            {
                return;
            }
            if (newDeviceListPtr == IntPtr.Zero)
            {
                return;
            }
            // FetchTarget creates and caches the Target if this pointer is new.
            Target target = FetchTarget(targetPtr);
            // The name is re-read even for cached targets, so it reflects native state at the
            // moment the devices were reported.
            target.Name = MarshalString(GetTargetName(targetPtr));
            // The array is sized to the native count before any device is read, so skipped devices
            // leave null slots at their index.
            int count = GetCountOfNewDevices(newDeviceListPtr);
            Disk[] disks = new Disk[count];
            for (int i = 0; i < count; i++)
            {
                IntPtr deviceHandle = GetNewDeviceHandleFromList(newDeviceListPtr, i);
                // A zero handle or (below) a device with no machine pointer is skipped, leaving
                // disks[i] null.
                if (deviceHandle == IntPtr.Zero)
                {
                    continue;
                }
                DeviceStruct device = new DeviceStruct();
                GetDeviceFromHandle(deviceHandle, ref device);
                if (device.MachinePtr == IntPtr.Zero)
                {
                    continue;
                }
                Disk disk = new Disk();
                // The disk is placed in the array before its fields are filled. That is harmless,
                // because the array is not published until the loop ends.
                disks[i] = disk;
                // Capacities are block counts times block size in unsigned 64-bit arithmetic. For
                // example, 2,097,152 blocks of 512 bytes give 1,073,741,824 bytes.
                disk.CapacityBytes = device.Blocks * device.BlockSize;
                disk.CapacityFree = device.BlocksFree * device.BlockSize;
                disk.CapacityUsed = device.BlocksUsed * device.BlockSize;
                disk.ClusterId = device.ClusterId;
                disk.Id = device.Id;
                disk.Handle = deviceHandle;
                disk.Name = MarshalString(device.NamePtr);
                disk.SerialNumber = MarshalString(device.SerialNumberPtr);

                Server server = null;
                // The first device on a machine builds its Server and reads its network
                // interfaces. Later devices with the same machine pointer reuse that Server.
                if (!_servers.TryGetValue(device.MachinePtr, out server))
                {
                    server = new Server();
                    MachineStruct machine = new MachineStruct();
                    GetMachineFromHandle(device.MachinePtr, ref machine);
                    server.CpuCount = machine.Cpus;
                    server.CpuDescription = MarshalString(machine.CpuDescription);
                    server.CpuTotalCores = machine.TotalCores;
                    server.Domain = MarshalString(machine.Domain);
                    server.GuestVMCount = machine.GuestVMCount;
                    server.HostsVMs = machine.HostsVMs != 0;
                    server.Id = machine.Id;
                    server.Interfaces100Mb = machine.Interfaces100Mb;
                    server.Interfaces10Gb = machine.Interfaces10Gb;
                    server.Interfaces1Gb = machine.Interfaces1Gb;
                    server.IsVirtual = machine.IsVirtual != 0;
                    server.Manufacturer = MarshalString(machine.Manufacturer);
                    server.Model = MarshalString(machine.Model);
                    server.Name = MarshalString(machine.Name);
                    server.NoSupportSaturatedCores = machine.NoSupportSaturatedCores != 0;
                    server.NoSupportSplitLatency = machine.NoSupportSplitLatency != 0;
                    server.NoSuppportQueueDepth = machine.NoSupportQueueDepth != 0;
                    server.OperatingSystem = MarshalString(machine.OperatingSystem);
                    server.PhysicalMemoryMBs = machine.PhysicalMemoryMBs;
                    server.ServiceTag = MarshalString(machine.ServiceTag);
                    server.ClusterName = MarshalString(machine.ClusterName);

                    // Each interface is read by index from 0 to count - 1 and stored both in the
                    // Server's array and in _networkInterfaces.
                    int interfaceCount = GetNumberOfNetworkInterfaces(device.MachinePtr);
                    server.NetworkInterfaces = new NetworkInterface[interfaceCount];
                    for (int j = 0; j < interfaceCount; j++)
                    {
                        NetworkInterfaceStruct networkInterfaceStruct = new NetworkInterfaceStruct();
                        GetNetworkInterfaceByIndex(device.MachinePtr, j, ref networkInterfaceStruct);
                        NetworkInterface networkInterface = new NetworkInterface();
                        networkInterface.Id = networkInterfaceStruct.Id;
                        networkInterface.Name = MarshalString(networkInterfaceStruct.Name);
                        networkInterface.Speed = networkInterfaceStruct.SpeedBitsPerSecond;
                        _networkInterfaces[networkInterface.Id] = networkInterface;
                        server.NetworkInterfaces[j] = networkInterface;
                    }
                    // The Server is cached under both keys only after its interfaces are filled.
                    _servers[device.MachinePtr] = server;
                    _serversById[server.Id] = server;
                }
                // The link goes both ways: the Server lists the disk, and the disk points back to
                // its Server.
                server.Disks.Add(disk);
                disk.Server = server;
                _disks[disk.Id] = disk;
            }
            // Called even when count is 0 or every device was skipped, in which case the array is
            // empty or all null.
            OnDisksDiscovered(disks);
        }

        /// <summary>
        /// errorCode is cast unchecked to TargetManagerErrorType, and errorHandle is not passed on.
        /// </summary>
        private void OnTargetManagerFatalErrorCallback(int errorCode, string errorTitle, string errorBody, IntPtr errorHandle)
        {
            OnTargetManagerFatalError((TargetManagerErrorType)errorCode, errorTitle, errorBody);
        }

        /// <summary>
        /// Casts the prompt's enum result to int for native code.
        /// </summary>
        private int OnRunFromPreviouslyInstalledConfigCallback()
        {
            return (int)OnRunFromPreviouslyInstalledConfig();
        }

        /// <summary>
        /// Returns the quit-or-continue choice as an int.
        /// </summary>
        private int OnPromptToReallyQuitWhenCancelledErrantTargetInRunFromListCallback()
        {
            return (int)OnPromptToReallyQuitWhenCancelledErrantTargetInRunFromList();
        }

        /// <summary>
        /// Same as the run-from-list bridge, for the single-target prompt.
        /// </summary>
        private int OnPromptToReallyQuitWhenCancelledErrantTargetCallback()
        {
            return (int)OnPromptToReallyQuitWhenCancelledErrantTarget();
        }

        /// <summary>
        /// Returns the cached Target for a pointer, creating it on first sight from native name,
        /// protocol and local flag. It never returns null, and throws for a zero pointer.
        /// </summary>
        private Target FetchTarget(IntPtr targetPtr)
        {
            if (targetPtr == IntPtr.Zero)
            {
                throw new InvalidOperationException("targetPtr cannot be null");
            }
            Target target = null;
            // A cached Target is returned unchanged. Its Name is not refreshed here, so callers
            // that need a current name re-read it themselves.
            if (!_targets.TryGetValue(targetPtr, out target))
            {
                target = new Target();
                target.Name = MarshalString(GetTargetName(targetPtr));
                target.Handle = targetPtr;
                target.WasConnectionCancelledByUser = false;
                int protocol = GetTargetProtocol(targetPtr);
                target.Protocol = (TargetProtocolType)protocol;
                target.IsLocalTarget = IsTargetLocal(targetPtr) != 0;
                // The Target is cached under this pointer until
                // OnConnectingToTargetChangedCallback moves it.
                _targets[targetPtr] = target;
            }
            return target;
        }

        /// <summary>
        /// targetDisplayName is not used. The Target comes from the pointer.
        /// </summary>
        private void OnConnectingToTargetCallback(string targetDisplayName, IntPtr targetPtr)
        {
            Target target = FetchTarget(targetPtr);
            // Targets the user cancelled through CancelTargetConnection or an earlier cancel
            // callback are not reported again.
            if (target.WasConnectionCancelledByUser)
            {
                return;
            }
            OnConnectingToTarget(target);
        }

        /// <summary>
        /// Drops a zero pointer and cancelled targets, and otherwise passes the message through.
        /// </summary>
        private void OnCommunicationErrorDuringDiscoveryCallback(IntPtr targetPtr, string title, string body, int code)
        {
            if (targetPtr == IntPtr.Zero)
            {
                return;
            }
            Target target = FetchTarget(targetPtr);
            if (target.WasConnectionCancelledByUser)
            {
                return;
            }
            OnCommunicationErrorDuringDiscovery(target, title, body, code);
        }

        /// <summary>
        /// Moves the managed Target from the old native pointer to the new one, so callbacks using
        /// the new pointer find the same object and its state.
        /// </summary>
        private void OnConnectingToTargetChangedCallback(IntPtr oldPtr, IntPtr targetPtr)
        {
            if (oldPtr == IntPtr.Zero)
            {
                throw new InvalidOperationException("oldPtr cannot be zero");
            }
            if (targetPtr == IntPtr.Zero)
            {
                throw new InvalidOperationException("targetPtr cannot be zero");
            }
            // If oldPtr was never cached, FetchTarget creates a Target from it first, and that new
            // object is what gets moved.
            Target target = FetchTarget(oldPtr);
            target.Handle = targetPtr;
            // The new key is added before the old one is removed. Dictionary.Add throws
            // ArgumentException if targetPtr is already a key, and that includes the case where it
            // equals oldPtr.
            _targets.Add(targetPtr, target);
            _targets.Remove(oldPtr);
        }

        /// <summary>
        /// Skips cancelled targets, refreshes the name, and turns the error int into a bool.
        /// </summary>
        private void OnConnectingToTargetCompleteCallback(IntPtr targetPtr, int isError)
        {
            Target target = FetchTarget(targetPtr);
            if (target.WasConnectionCancelledByUser)
            {
                return;
            }
            // The name is re-read here because discovery can change it after the Target was first
            // cached.
            target.Name = MarshalString(GetTargetName(targetPtr));
            OnConnectingToTargetComplete(target, isError != 0);
        }

        /// <summary>
        /// Reports a cancel once per Target. The flag set here silences later connection callbacks
        /// for this target.
        /// </summary>
        private void OnConnectingToTargetCancelledCallback(IntPtr targetPtr)
        {
            Target target = FetchTarget(targetPtr);
            // If the cancel came from CancelTargetConnection, the flag is already set and the
            // subclass is not told again.
            if (target.WasConnectionCancelledByUser)
            {
                return;
            }
            // The flag is set before the handler runs, so callbacks triggered from inside the
            // handler are already suppressed.
            target.WasConnectionCancelledByUser = true;
            OnConnectingToTargetCancelled(target);
        }

        /// <summary>
        /// Forwards progress unless the target was cancelled. The stage and total values are not
        /// validated.
        /// </summary>
        private void OnConnectingToTargetProgressUpdateCallback(IntPtr targetPtr, string display, int stage, int total)
        {
            Target target = FetchTarget(targetPtr);
            if (target.WasConnectionCancelledByUser)
            {
                return;
            }
            OnConnectingToTargetProgressUpdate(target, display, stage, total);
        }

        /// <summary>
        /// protocol is cast unchecked to TargetProtocol, and any nonzero cachedPassword means a
        /// password is cached.
        /// </summary>
        private int OnPromptUserForPasswordCallback(string targetDisplayName, int protocol, string cachedUsername, int cachedPassword)
        {
            return (int)OnPromptUserForCredentials(targetDisplayName, (TargetProtocol)protocol, cachedUsername, cachedPassword != 0);
        }

        /// <summary>
        /// The cached flag becomes a bool, and the handler's enum comes back as an int.
        /// </summary>
        private int OnPromptUserForSudoPasswordCallback(string targetDisplayName, int cachedPassword)
        {
            return (int)OnPromptUserForSudoPassword(targetDisplayName, cachedPassword != 0);
        }

        /// <summary>
        /// A zero pointer is dropped. Otherwise the Target is fetched or created and reported
        /// without a cancelled check.
        /// </summary>
        private void OnCommunicationErrorDuringCollectorRunCallback(IntPtr targetPtr)
        {
            if (targetPtr == IntPtr.Zero)
            {
                return;
            }
            Target target = FetchTarget(targetPtr);
            OnCommunicationErrorDuringCollectorRun(target);
        }

        /// <summary>
        /// With a zero pointer native code gets 0, meaning no client certificate is needed, and the
        /// handler is not called.
        /// </summary>
        private int OnVmwareTargetRequiresClientSslCertificateCallback(IntPtr targetPtr)
        {
            if (targetPtr == IntPtr.Zero)
            {
                return 0;
            }
            Target target = FetchTarget(targetPtr);
            return OnVmwareTargetRequiresClientSslCertificate(target) ? 1 : 0;
        }

        /// <summary>
        /// A zero pointer is dropped. Otherwise the error goes to the virtual
        /// OnDuplicateTargetErrorDuringDiscovery, which does nothing by default.
        /// </summary>
        private void OnDuplicateTargetDuringDiscoveryCallback(IntPtr targetPtr, string title, string body)
        {
            if (targetPtr == IntPtr.Zero)
            {
                return;
            }
            Target target = FetchTarget(targetPtr);
            OnDuplicateTargetErrorDuringDiscovery(target, title, body);
        }

        /// <summary>
        /// Builds managed descriptors from the native cluster list, lets the subclass choose, and
        /// writes the choices back only on OK. A zero target pointer returns 0 without prompting.
        /// </summary>
        private int OnVmwareClusterSelectionCallback(IntPtr targetPtr, IntPtr vmwareClusterPtr)
        {
            if (targetPtr == IntPtr.Zero)
            {
                return 0;
            }
            Target target = FetchTarget(targetPtr);
            // A count of 0 still prompts with an empty array, and a negative count throws.
            int count = GetVmwareClusterCount(vmwareClusterPtr);
            if (count < 0)
            {
                throw new InvalidOperationException("Cluster count cannot be less than zero");
            }
            VmwareClusterDescriptor[] clusters = new VmwareClusterDescriptor[count];
            for (int i = 0; i < count; i++)
            {
                VMwareClusterDescriptorStruct descriptorStruct = new VMwareClusterDescriptorStruct();
                GetVMwareClusterDescriptor(vmwareClusterPtr, i, ref descriptorStruct);
                // Each descriptor records its index i, the same slot the write-back loop uses.
                clusters[i] = new VmwareClusterDescriptor(MarshalString(descriptorStruct.DatacenterName),
                                                          MarshalString(descriptorStruct.ClusterName),
                                                          MarshalString(descriptorStruct.MorValue),
                                                          MarshalString(descriptorStruct.MorType),
                                                          descriptorStruct.Selected != 0,
                                                          i);
            }
            int result = (int)OnVmwareClusterSelection(target, clusters);
            // Only an OK result writes the client's selections back to native code. Any other
            // result leaves the native flags as they were. Index i ties each descriptor to its
            // native slot.
            if (result == (int)MessageBoxPromptResultOkCancel.OK)
            {
                for (int i = 0; i < count; i++)
                {
                    SetVMwareClusterDescriptorSelection(vmwareClusterPtr, i, clusters[i].Selected ? 1 : 0);
                }
            }
            return result;
        }

        /// <summary>
        /// The cached flag becomes a bool, and the result is returned as an int.
        /// </summary>
        private int OnPromptUserForADPasswordCallback(string cachedUsername, int cachedPassword)
        {
            return (int)OnPromptUserForActiveDirectoryCredentials(cachedUsername, cachedPassword != 0);
        }


        // from here - siokit stuff
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnSiokitPackageFileProgressType(long bytes, long total);
        /// <summary>
        /// Receives a zero pointer on cancel or a UTF-16 filename on success.
        /// OnSiokitPackageFileCompleteInternal decodes it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnSiokitPackageFileCompleteType(IntPtr filenamePtr);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnSiokitPackageFileErrorType();

        #region this section is for pushing results to a web service
        /// <summary>
        /// The estimate is in ticks, and haveEstimatedTime is an int flag.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnUploaderWebApiProgressType(double percentComplete, long estimatedTimeRemaining, int haveEstimatedTime);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnUploaderWebApiCompleteType(int status);
        /// <summary>
        /// The message pointer may be zero, and MarshalString then gives null. reason is compared
        /// only with 1.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnUploaderWebApiErrorType(IntPtr errorMsg, int reconnecting, int reason);

        /// <summary>
        /// Takes a UTF-16 name pointer and returns the prompt's enum as an int.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int OnPromptUserForUnityServicePasswordType(IntPtr targetName);
        /// <summary>
        /// begin and duration are both tick counts.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int OnPromptForUnityArchiveRangeType(IntPtr targetName, long begin, long duration);
        /// <summary>
        /// status is a native code, mapped by comparison in OnGetCollectorInfoResponseInternal.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnGetCollectorInfoResponseType(int status);

        #endregion
        
#endregion

#region logging related bindings

        /// <summary>
        /// A null message is ignored instead of being sent to native tracing.
        /// </summary>
        public void LogInfo(string msg)
        {
            if (msg == null)
            {
                return;
            }
            TraceInfo(msg);
        }

        /// <summary>
        /// Same null handling as LogInfo, sent through the native error trace.
        /// </summary>
        public void LogError(string msg)
        {
            if (msg == null)
            {
                return;
            }
            TraceError(msg);
        }
        /// <summary>
        /// A null filename returns false without calling native code, and any nonzero native result
        /// means loaded.
        /// </summary>
        public bool LoadMetaFromFile(string filename)
        {
            if (filename == null) { return false; }
            return LoadMetaFileFromFile(filename) != 0;
        }
        /// <summary>
        /// Nonzero from native code counts as loaded.
        /// </summary>
        public bool InitializeEmbeddedMetaData() { return LoadMetaFromEmbedded() != 0; }
        /// <summary>
        /// Asks native code whether metadata is loaded, and any nonzero value counts as valid.
        /// </summary>
        public bool IsMetaValid()
        {
            int d = IsMetaInitialized();
            return d != 0;
        }
        /// <summary>
        /// The native value is read as ticks and labeled UTC. A negative value, or one past
        /// DateTime.MaxValue, makes the DateTime constructor throw ArgumentOutOfRangeException.
        /// </summary>
        public DateTime GetMetaClientCertExpirationDate()
        {
            long ticks = GetClientCertExpiration();
            return new DateTime(ticks, DateTimeKind.Utc);
        }
        /// <summary>
        /// This getter and the ones after it return null when the native pointer is zero.
        /// </summary>
        public string GetMetaEndUserFirstName()
        {
            return MarshalString(GetMetaFirstName());
        }
        public string GetMetaEndUserLastName()
        {
            return MarshalString(GetMetaLastName());
        }
        public string GetMetaEndUserCompany()
        {
            return MarshalString(GetMetaCompany());
        }


        public string GetMetaFileWebServiceUrl()
        {
            return MarshalString(GetMetaWebServiceUrl());
        }
        public string GetMetaFileAppUrl()
        {
            return MarshalString(GetMetaAppUrl());
        }

        /// <summary>
        /// The requester getters read the separate managed-metadata exports, and like the others
        /// they return null for a zero pointer.
        /// </summary>
        public string GetMetaRequesterFirstName()
        {
            return MarshalString(GetMetaManagedFirstName());
        }
        public string GetMetaRequesterLastName()
        {
            return MarshalString(GetMetaManagedLastName());
        }
        public string GetMetaRequesterCompany()
        {
            return MarshalString(GetMetaManagedCompany());
        }
        public string GetMetaRequesterEmail()
        {
            return MarshalString(GetMetaManagedEmail());
        }
        /// <summary>
        /// Returns the native pointer unchanged. Nothing is copied or freed here.
        /// </summary>
        public IntPtr GetMetaFileRsaKey()
        {
            return GetMetaRsaKey();
        }
        public string GetMetaFileCollectorId()
        {
            return MarshalString(GetMetaCollectorId());
        }
        /// <summary>
        /// Any nonzero native value means true.
        /// </summary>
        public bool GetMetaFileIsDemoCollector()
        {
            return IsDemoCollector() != 0;
        }
        /// <summary>
        /// Any nonzero native value means true.
        /// </summary>
        public bool GetMetaFileIsOemRestricted()
        {
            return IsOemRestrictedInternal() != 0;
        }
        /// <summary>
        /// Reports presence only. Use GetMetaLogoImage for the bytes.
        /// </summary>
        public bool IsLogoInMetaFile()
        {
            return IsLogo() != 0;
        }
        /// <summary>
        /// Copies the native logo into a new managed array. It returns null when there is no length
        /// or no pointer.
        /// </summary>
        public byte[] GetMetaLogoImage()
        {
            int len = GetLogoLength();
            // A zero or negative length returns null before the pointer is read.
            if (len <= 0)
            {
                return null;
            }
            byte[] buffer = new byte[len];
            IntPtr ptr = GetLogoPtr();
            // A zero pointer also returns null. The buffer allocated above is then discarded.
            if (ptr == IntPtr.Zero)
            {
                return null;
            }
            // Copies exactly len bytes from native memory, so the managed array is independent of
            // the native buffer afterwards.
            Marshal.Copy(ptr, buffer, 0, len);
            return buffer;
        }

        /// <summary>
        /// A negative count returns an empty array, and a count of 0 does the same through the
        /// loop. An entry is null where native code returns a zero pointer.
        /// </summary>
        public string[] GetMetaDefaultAssetTypes()
        {
            int count = GetCountOfDefaultAssetTypes();
            if (count < 0)
            {
                return new string[0];
            }
            string[] lst = new string[count];

            for (int i = 0; i < count; i++)
            {
                lst[i] = MarshalString(GetDefaultAssetType(i));
            }
            return lst;
        }

        /// <summary>
        /// Get all currently configured targets
        /// </summary>
        /// <returns></returns>
        public List<Target> GetTargets()
        {
            // Walks native targets by index, skips zero pointers, and returns cached Target
            // objects, creating any that are new.
            int count = GetNumberOfTargets();
            List<Target> targets = new List<Target>(count);
            for (int i = 0; i < count; i++)
            {
                IntPtr ptr = GetTargetAt(i);
                if (ptr == IntPtr.Zero)
                {
                    continue;
                }
                // FetchTarget creates and caches Targets that are missing, so calling GetTargets
                // also fills _targets.
                Target target = FetchTarget(ptr);
                if (target != null)
                {
                    targets.Add(target);
                }
            }
            return targets;
        }

        /// <summary>
        /// Counts targets whose IsLocalTarget is false. Like GetTargets, it caches every target it
        /// visits.
        /// </summary>
        public int GetRemoteTargetCount()
        {
            int count = 0;
            int tCount = GetNumberOfTargets();
            for (int i = 0; i < tCount; i++)
            {
                IntPtr ptr = GetTargetAt(i);
                if (ptr == IntPtr.Zero)
                {
                    continue;
                }
                Target target = FetchTarget(ptr);
                if (target != null)
                {
                    if (!target.IsLocalTarget)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Returns 1 at the first local target and 0 when there is none, so the result is never
        /// above 1.
        /// </summary>
        public int GetLocalTargetCount()
        {
            int count = GetNumberOfTargets();
            for (int i = 0; i < count; i++)
            {
                IntPtr ptr = GetTargetAt(i);
                if (ptr == IntPtr.Zero)
                {
                    continue;
                }
                Target target = FetchTarget(ptr);
                if (target != null)
                {
                    if (target.IsLocalTarget)
                    {
                        return 1; //  only one local target
                    }
                }
            }
            return 0;
        }
#endregion

        /// <summary>
        /// A sequential layout matching the native device struct field for field. The block counts
        /// are unsigned 64-bit values, multiplied by BlockSize in OnNewDeviceCallback.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DeviceStruct
        {
            public IntPtr NamePtr;
            public UInt32 Id;
            public IntPtr MachinePtr;
            public IntPtr TargetPtr;
            public UInt64 BlockSize;
            public UInt64 Blocks;
            public UInt64 BlocksFree;
            public UInt64 BlocksUsed;
            public int ClusterStatus;
            public UInt32 ClusterId;
            public IntPtr SerialNumberPtr;
        }

        /// <summary>
        /// Id keys _networkInterfaces. Name is a UTF-16 pointer, and the speed is copied as it is.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet= CharSet.Unicode)]
        private struct NetworkInterfaceStruct
        {
            public UInt32 Id;
            public IntPtr Name;
            public UInt64 SpeedBitsPerSecond;
        }

        /// <summary>
        /// The string fields are pointers read with MarshalString. The int flags such as HostsVMs
        /// and IsVirtual mean true when nonzero.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct MachineStruct
        {
            public IntPtr Name;
            public IntPtr OperatingSystem;
            public IntPtr Protocol;
            public IntPtr Manufacturer;
            public IntPtr Model;
            public IntPtr ServiceTag;
            public IntPtr Domain;
            public IntPtr ClusterName;
            public IntPtr CpuDescription;
            public int Cpus;
            public int TotalCores;
            public UInt32 Id;
            public UInt32 GuestVMCount;
            public int NoSupportSplitLatency;
            public int NoSupportQueueDepth;
            public int NoSupportSaturatedCores;
            public int Interfaces1Gb;
            public int Interfaces10Gb;
            public int Interfaces100Mb;
            public int HostsVMs;
            public int IsVirtual;
            public double PhysicalMemoryMBs;
        }

        /// <summary>
        /// A sequential layout whose field order matches the native poll struct. The trailing
        /// comments name the matching iostat columns.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DiskPollResultStruct
        {
            public UInt32 DeviceID;
            public double ReadIOPS; // rs
            public double WriteIOPS; // ws
            public double ReadBlocksPS; // rKB/s
            public double WriteBlocksPS; // wKB/s
            public double ReadLatency; // r_await
            public double WriteLatency; // w_await
            public double AvgReadSizeBlocks; // avgrq-sz
            public double AvgWriteSizeBlocks; // avgrq-sz
            public double AvgQueueDepth; // avgqu-sz
        }

        /// <summary>
        /// Sized and ordered to match native code. MachineId corresponds to Server.Id.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct MachinePollResultStruct
        {
            public UInt32 MachineId;
            public double Cpu;
            public double MaxCpu;
            public double FreePhysicalMemoryKB;
            public UInt32 PageFaultsPerSec;
            public UInt32 SaturatedCores;
        }

        /// <summary>
        /// NetworkId corresponds to the Id used as the key of _networkInterfaces.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct NetworkPollResultStruct
        {
            public UInt32 NetworkId;
            public double ReceivedKBsec;
            public double SentKBsec;
        }

        /// <summary>
        /// Used in both directions. Reads fill every field, while writes from
        /// StartAutoConnectToActiveDirectorySystems fill only TryToAutoConnect.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct ActiveDirectorySystemStruct
        {
            public IntPtr Name;
            public IntPtr OperatingSystem;
            public IntPtr Hostname;
            public int TryToAutoConnect;
            public int WasConnectionAttempted;
            public int DidConnectionFail;
            public IntPtr Status;
            public IntPtr ConnectedTargetPtr;

        }
    }
}
