/*
 * Turns the callbacks of the DotNetPLog base class into application behaviour: collector run start
 * and finish, package and upload progress, connection to targets, discovery errors, and prompts
 * for credentials, clusters, certificates and date ranges. Notification callbacks hand their work
 * to AppRunner.BeginInvoke and return to the engine at once. Callbacks that must return an answer
 * run their dialog through AppRunner.Invoke, read the value the delegate set, and pass any
 * credentials back through base methods such as SetTargetCredentials. State is shared through the
 * single Instance and two controller properties that outside code assigns. Callbacks that check a
 * controller skip or cancel their UI work while it is null. _retryingTarget and CurrentError carry
 * discovery-error context between the engine thread and the queued UI work.
 */
using System;
using System.Windows.Threading;
using System.Windows;
using System.Security.Principal;
using DotNetPLog;

using DpackCollector.Utility.Enums;
using DpackCollector.Utility.Classes;
using DpackCollector.Models.DataModels;
using DpackCollector.Controllers.Base;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Helper;
using DpackCollector.Controllers.Modals.ErrorControllers;
using DpackCollector.Utility.Helper;


namespace DpackCollector
{
    /// <summary>
    /// This is the class glue between the C#-based UI and the DotNetPLog assembly. Here you can see all of the callbacks that are required and the
    /// subsequent handling of whatever happens. Note that all of the callbacks are called via DotNetPLog's own internal thread and that all calls
    /// into the UI layer later in the handling of the callbacks must occur on AppRunner.BeginInvoke() calls.
    /// </summary>
    public class TargetManager : DotNetPLog.DotNetPLog
    {
        /// <summary>
        /// Backing field for Instance. It is created on the first read and reused after that.
        /// </summary>
        private static TargetManager _instance = null;
        /// <summary>
        /// Holds the target whose SSH discovery failure the user chose to retry, so a second
        /// failure for that target does not prompt again. It is cleared after a successful
        /// connection, after the user declines a retry, and at the end of each discovery-error
        /// delegate that does not return early.
        /// </summary>
        private Target _retryingTarget = null;
        /// <summary>
        /// Written by OnCommunicationErrorDuringDiscovery on the calling thread before the UI
        /// delegate is queued. The delegate reads it only in the branch where no
        /// SelectServersStepController is assigned.
        /// </summary>
        public ErrorCodes CurrentError;

        /// <summary>
        /// These four properties return the helper singletons on every access and cache nothing, so
        /// ConnectionInstance and ConnectionHelper.Instance refer to the same object.
        /// </summary>
        private ErrorCodesHelper ErrorCodesInstance
        {
            get { return ErrorCodesHelper.Instance; }
        }
        private ConnectionTypeHelper ConnectionTypeInstance
        {
            get { return ConnectionTypeHelper.Instance; }
        }
        private ConnectionHelper ConnectionInstance
        {
            get { return ConnectionHelper.Instance; }
        }
        private CredentialsHelper CredentialsInstance
        {
            get { return CredentialsHelper.Instance; }
        }

        /// <summary>
        /// Creates the manager on the first access. The private constructor makes this property the
        /// only way to get an instance.
        /// </summary>
        public static TargetManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TargetManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Assigned from outside. Each callback that uses it checks it for null. While it is null,
        /// discovery errors go to AppRunner directly, the sudo and directory prompts return CANCEL,
        /// cluster selection returns CANCEL, and the certificate callback returns false.
        /// </summary>
        public SelectServersStepController SelectServersStepController
        {
            get;
            set;
        }

        /// <summary>
        /// Assigned from outside while a collector run is shown. While it is null, progress reports
        /// and run-time communication errors are logged or dropped without reaching the UI.
        /// </summary>
        public DpackCollector.Controllers.Base.LinkedListBasePerformanceController CollectorRunController
        {
            get;
            set;
        }

        /// <summary>
        /// Singletons are meant to be private so we can only ever get one instance
        /// Static providers exists so we can call this
        /// </summary>
        private TargetManager()
        {
        }

        /// <summary>
        /// IsCollecting is cleared before the argument checks, so the flag ends up false even when
        /// title or body is null and the method throws. The modal is opened directly from this
        /// method, without BeginInvoke.
        /// </summary>
        protected override void OnTargetManagerFatalError(TargetManagerErrorType errorType, string title, string body)
        {
            AppRunner.IsCollecting = false;
            if (title == null) { throw new ArgumentNullException("title"); }
            if (body == null) { throw new ArgumentNullException("body"); }
            LogError(string.Format("OnTargetManagerFatalError() errorType={0} title=\"{1}\" body=\"{2}\"", errorType, title, body));
            AppRunner.ShowUnhandledExceptionModal(title, body);
        }

        protected override void OnTargetManagerShutdown()
        {
            LogInfo("OnTargetManagerShutdown()");
            // Only logs, then defers to the base shutdown handling.
            base.OnTargetManagerShutdown();
           
        }

        protected override void OnCollectorRunStarted(bool willConnectToWebService, TimeSpan duration)
        {
            // StartTime is taken when the queued delegate runs on the UI thread, which can be
            // slightly later than when the engine raised the callback.
            AppRunner.BeginInvoke(new Action(() =>
            {
                AppRunner.StartTime = DateTime.Now;
                AppRunner.WebServiceConnected = willConnectToWebService;
                AppRunner.Settings.CurrentAssetType.CollectionStarted();
            }));
        }

        /// <summary>
        /// status and filename are not used here. The outcome reported to the asset controller
        /// depends only on AppRunner.CollectorRunCancelledByUser. IsCollecting is cleared right
        /// away on the calling thread, before the queued UI update runs.
        /// </summary>
        protected override void OnCollectorRunCompleted(int status, string filename)
        {
            AppRunner.IsCollecting = false;
            if (AppRunner.CollectorRunCancelledByUser)
            {
                LogInfo("OnCollectorRunCompleted() was triggered due to user closing application while collector run was in progress.");
                AppRunner.BeginInvoke(new Action(() =>
                {
                    AppRunner.Settings.CurrentAssetType.CollectionComplete(ProgressStatus.Cancel);
                }));
            }
            else
            {
                AppRunner.BeginInvoke(new Action(() =>
                {
                    AppRunner.Settings.CurrentAssetType.CollectionComplete(ProgressStatus.Complete);
                }));
            }
        }

        protected override void OnTargetProgressReport(TargetProgressReport report)
        {
            // The report is checked before anything is queued. The controller check then only
            // decides whether a UI update is posted at all.
            if (report == null) { throw new ArgumentNullException("report"); }
            if (CollectorRunController != null)
            {
                AppRunner.BeginInvoke(new Action(() =>
                {
                    CollectorRunController.UpdateProgress(report);
                }));
            }
        }

        protected override void OnCommunicationErrorDuringCollectorRun(Target target)
        {
            LogInfo(string.Format("OnCommunicationErrorDuringCollectorRun() target={0}", target.Name));
            if (CollectorRunController != null)
            {
                // Uses Invoke rather than BeginInvoke, unlike the progress report above.
                AppRunner.Invoke(new Action(() =>
                {
                    CollectorRunController.SetTargetCommunicationError(target);
                }));
            }
        }

        protected override void OnIokitFileCreatedButWebServiceFailed(string title, string body)
        {
            if (title == null) { throw new ArgumentNullException("title"); }
            if (body == null) { throw new ArgumentNullException("body"); }
            LogInfo(string.Format("OnIokitFileCreatedButWebServiceFailed() title=\"{0}\" body=\"{1}\"", title, body));
            // Stores the messages through AppRunner for later display instead of showing a dialog
            // here, so no UI-thread hop is made.
            AppRunner.SetWebServiceFailedMessages(title, body);
        }

        protected override string OnNeedToPickNewTempFolder(NewTempFolderReason reason, string title, string body)
        {
            LogInfo(string.Format("OnNeedToPickNewTempFolder() reason=\"{0}\" title=\"{1}\" body=\"{2}\"", reason, title, body));
            // The path starts empty and is filled inside the delegate. Once Invoke returns it is
            // read, and a null or empty result is handed back to the engine as null.
            string path = String.Empty;
            AppRunner.Invoke(new Action(() =>
            {
                path = UtilityHelper.OpenFolderDialog(title, body);
            }));
            if (String.IsNullOrEmpty(path))
            {
                return null;
            }
            else
            {
                return path;
            }
        }

        public override void OnSiokitPackageFileProgress(long bytesWritten, long totalBytes)
        {
            // Both checks reject negative counts only. Zero is allowed through to the percentage
            // below.
            if (bytesWritten < 0) { throw new ArgumentNullException("bytesWritten"); }
            if (totalBytes < 0) { throw new ArgumentNullException("totalBytes"); }
            AppRunner.BeginInvoke(new Action(() =>
            {
                // When the package is being written ahead of an immediate upload, the bar is
                // labelled PreparingUpload. Any other output option shows Running.
                if (AppRunner.Settings.OutputOption == CollectorRunOutputOptions.UploadNow)
                {
                    AppRunner.UpdateProgressBarStatus(ProgressStatus.PreparingUpload);
                }
                else
                {
                    AppRunner.UpdateProgressBarStatus(ProgressStatus.Running);
                }
                // The percentage is computed in double arithmetic. For example, 512 bytes written
                // of 2048 gives 512 * 100.0 / 2048 = 25.0.
                AppRunner.UpdateProgressBar((bytesWritten * 100.0) / totalBytes);
                // IsCollecting is set true again on every progress update, not only on the first
                // one.
                AppRunner.IsCollecting = true;
            }));
        }

        public override void OnSiokitPackageFileComplete(string filename, bool cancelled)
        {
            // A null filename is accepted only for a cancelled package. A completed one must name
            // its file, and only the completed path passes the filename to CollectionComplete.
            if (!cancelled && filename == null) { throw new ArgumentNullException("filename"); }
            LogInfo(string.Format("OnSiokitPackageFileComplete() filename={0}", filename));
            AppRunner.BeginInvoke(new Action(() =>
            {
                IAssetTypeController currentAssetType = AppRunner.Settings.CurrentAssetType;
                if (cancelled)
                {
                    currentAssetType.CollectionComplete(ProgressStatus.Cancel);
                }
                else
                {
                    currentAssetType.CollectionComplete(ProgressStatus.Complete, filename);
                }
                AppRunner.IsCollecting = false;
            }));
        }

        public override void OnSiokitPackageFileError()
        {
            LogInfo(string.Format("OnSiokitPackageFileError()"));
            // The Error state is pushed both to the progress bar and to the current asset
            // controller, and IsCollecting is then cleared.
            AppRunner.BeginInvoke(new Action(() =>
            {
                AppRunner.UpdateProgressBarStatus(ProgressStatus.Error);
                AppRunner.Settings.CurrentAssetType.CollectionComplete(ProgressStatus.Error);

                AppRunner.IsCollecting = false;
            }));
        }

        public override void OnUploaderWebApiProgress(double percentComplete, TimeSpan estimatedTimeRemaining, bool haveEstimatedTime)
        {
            // percentComplete is already a percentage and goes to the bar unchanged. The time
            // estimate and its flag are not used.
            if (percentComplete < 0) { throw new ArgumentNullException("percentComplete"); }
            AppRunner.BeginInvoke(new Action(() =>
            {
                AppRunner.UpdateProgressBarStatus(ProgressStatus.Running);
                AppRunner.UpdateProgressBar(percentComplete);
            }));
        }

        /// <summary>
        /// With no current asset controller, the outcome goes to AppRunner.CollectionDone.
        /// Otherwise it goes to the controller's CollectionComplete. In both branches ERROR also
        /// switches the progress bar to Error first, and a status other than OK, CANCELLED or ERROR
        /// only clears IsCollecting.
        /// </summary>
        public override void OnUploaderWebApiComplete(UploadWebApiCompleteStatus status)
        {
            LogInfo(string.Format("OnUploaderWebApiComplete() status={0}", status));
            AppRunner.BeginInvoke(new Action(() =>
            {
                IAssetTypeController currentAssetType = AppRunner.Settings.CurrentAssetType;
                if (currentAssetType == null)
                {
                    if (status == UploadWebApiCompleteStatus.OK)
                    {
                        AppRunner.CollectionDone(ProgressStatus.Complete);
                    }
                    else if (status == UploadWebApiCompleteStatus.CANCELLED)
                    {
                        AppRunner.CollectionDone(ProgressStatus.Cancel);
                    }
                    else if (status == UploadWebApiCompleteStatus.ERROR)
                    {
                        LogInfo("OnUploaderWebApiComplete(...) returned UploadWebApiCompleteStatus.Error");
                        AppRunner.UpdateProgressBarStatus(ProgressStatus.Error);
                        AppRunner.CollectionDone(ProgressStatus.Error);
                    }
                    AppRunner.IsCollecting = false;
                    return;
                }
                else
                {
                    if (status == UploadWebApiCompleteStatus.OK)
                    {
                        currentAssetType.CollectionComplete(ProgressStatus.Complete);
                    }
                    else if (status == UploadWebApiCompleteStatus.CANCELLED)
                    {
                        currentAssetType.CollectionComplete(ProgressStatus.Cancel);
                    }
                    else if (status == UploadWebApiCompleteStatus.ERROR)
                    {
                        LogInfo("OnUploaderWebApiComplete(...) returned UploadWebApiCompleteStatus.Error");
                        AppRunner.UpdateProgressBarStatus(ProgressStatus.Error);
                        currentAssetType.CollectionComplete(ProgressStatus.Error);
                    }
                    AppRunner.IsCollecting = false;
                }
            }));
        }

        public override void OnUploaderWebApiError(string errorMsgForDisplay, bool reconnecting, bool serverSslCertInvalid)
        {
            if (errorMsgForDisplay == null) { throw new ArgumentNullException("errorMsgForDisplay"); }
            LogInfo(string.Format("OnUploaderWebApiError() errorMsgForDisplay={0} reconnecting={1} serverSslCertInvalid={2}", errorMsgForDisplay, reconnecting, serverSslCertInvalid));
            // serverSslCertInvalid is only logged. Only the reconnecting flag decides between
            // showing a status and storing the message.
            AppRunner.BeginInvoke(new Action(() =>
            {
                if (reconnecting)     // GUI status change when doing multipart upload and connection to web service drops (but then gets re-established)
                {
                    AppRunner.UpdateProgressBarStatus(ProgressStatus.Reconnecting);
                }
                else
                {
                    // A non-reconnecting error does not stop the run here. It only stores the
                    // display text in AppRunner.CollectionError.
                    AppRunner.CollectionError = errorMsgForDisplay;
                }
            }));
        }

        protected override void OnUnhandledException()
        {
            LogError("OnUnhandledException()");
            // Shows a fixed generic title and message, because the callback carries no details.
            AppRunner.ShowUnhandledExceptionModal("Error", "An unexpected error has occurred.");
        }

        protected override MessageBoxPromptResult OnRunFromPreviouslyInstalledConfig()
        {

            // Always answers NO, so the engine is never told to run from a previously installed
            // configuration.
            return MessageBoxPromptResult.NO;
        }

        protected override void OnConnectingToTarget(Target target)
        {
            if (target == null) { throw new ArgumentNullException("target"); }
            AppRunner.BeginInvoke(new Action(() =>
            {

                // The target is made current before the started notification. On success,
                // OnConnectingToTargetComplete calls FinalizeCurrentTarget on the same helper.
                ConnectionInstance.SetCurrentTarget(target);
                ConnectionInstance.ConnectionToTargetStarted(target);
            }));
        }

        protected override void OnConnectingToTargetCancelled(Target target)
        {
            if (target == null) { throw new ArgumentNullException("target"); }
            LogInfo(string.Format("OnConnectingToTargetCancelled() target={0}", target.Name));
            AppRunner.BeginInvoke(new Action(() =>
            {
                // Only the helper is notified of the cancellation. _retryingTarget is left
                // unchanged here.
                ConnectionInstance.ConnectionToTargetCancelled(target);
            }));
        }

        protected override void OnConnectingToTargetComplete(Target target, bool isError)
        {
            if (target == null) { throw new ArgumentNullException("target"); }
            AppRunner.BeginInvoke(new Action(() =>
            {
                // A successful connection also clears _retryingTarget, so a later discovery
                // failure for the same target can prompt for a retry again.
                if (!isError)
                {
                    ConnectionInstance.FinalizeCurrentTarget();
                    ConnectionInstance.ConnectionToTargetComplete(target);
                    _retryingTarget = null;
                }
                else
                {
                    // For OpticalPrime collections a failure is reported only in PreConfig mode,
                    // and other modes leave the failure unreported here. Every other collection
                    // type always reports it.
                    if (AppRunner.Settings.CurrentCollectionType == CollectionType.OpticalPrime)
                    {

                        if (AppRunner.Settings.CollectorMode == CollectorMode.PreConfig)
                        {
                            ConnectionInstance.ConnectionToTargetFailed(target);
                        }
                    }
                    else
                    {
                        ConnectionInstance.ConnectionToTargetFailed(target);
                    }
                }
            }));
        }

        protected override void OnConnectingToTargetProgressUpdate(Target target, string display, int stage, int total)
        {
            if (target == null) { throw new ArgumentNullException("target"); }
            if (display == null) { throw new ArgumentNullException("display"); }
            AppRunner.BeginInvoke(new Action(() =>
            {
                // Edge cases are checked before dividing. When stage equals total the result is
                // 100, even when both are 0. A total of 0 otherwise gives 0, which avoids a
                // decimal division by zero. For example, stage 3 of total 8 gives floor(3 / 8 *
                // 100) = floor(37.5) = 37.
                int percentComplete = 0;
                if (stage == total)
                {
                    percentComplete = 100;
                }
                else if (total == 0)
                {
                    percentComplete = 0;
                }
                else
                {
                    percentComplete = (int)Math.Floor((decimal)stage / (decimal)total * 100);
                }
                ConnectionInstance.UpdateTargetConnectionProgress(target, display, percentComplete);
            }));
        }

        protected override void OnDisksDiscovered(Disk[] disks)
        {
            if (disks == null) { throw new ArgumentNullException("disks"); }
            LogInfo(string.Format("OnDisksDiscovered() disks.Length={0}", disks.Length));
            AppRunner.BeginInvoke(new Action(() =>
            {
                // The disks are added to the helper's current target first. They then reach the
                // server selection step, together with whether the run is in PreConfig mode.
                ConnectionInstance.AddDisksAndServersToCurrentTarget(disks);
                if (SelectServersStepController != null)
                {
                    SelectServersStepController.AddDisks(disks, AppRunner.Settings.CollectorMode == CollectorMode.PreConfig);
                }
            }));
        }

        protected override void OnDuplicateTargetErrorDuringDiscovery(Target duplicate, string title, string error)
        {
            if (duplicate == null) { throw new ArgumentNullException("duplicate"); }
            if (title == null) { throw new ArgumentNullException("title"); }
            if (error == null) { throw new ArgumentNullException("error"); }
            // Duplicate targets are only logged. No UI change and no retry follow from this
            // callback.
            LogInfo(string.Format("OnDuplicateTargetErrorDuringDiscovery() duplicate={0} title=\"{1}\" error=\"{2}\"", duplicate.Name, title, error));
        }

        protected override void OnCommunicationErrorDuringDiscovery(Target target, string title, string body, int code)
        {
            // target is not checked for null here, unlike the other connection callbacks, so
            // target.Name is read directly.
            LogInfo(string.Format("OnCommunicationErrorDuringDiscovery() target={0} title=\"{1}\" body=\"{2}\" code={3}", target.Name, title, body, code));
            // The code is parsed on the calling thread before the delegate is queued. The delegate
            // reads the stored CurrentError instead of the raw code.
            this.ErrorCodesInstance.TryParse(code, out this.CurrentError);

            AppRunner.BeginInvoke(new Action(() =>
                {
                    if (SelectServersStepController != null)
                    {
                        // A target that is already being retried skips the SSH retry prompt and
                        // falls through to the connection-type handling. This keeps a failed retry
                        // from prompting again for the same target.
                        if (_retryingTarget == null || _retryingTarget != target)
                        {
                            // With no protocol set, the SSH retry prompt is skipped and handling
                            // falls through to the connection-type branch.
                            if (SelectServersStepController.CurrentProtocol != null)
                            {
                                // For SSH the user is asked whether to retry. Yes records the
                                // target and retries the remote connection. No marks the target
                                // complete and clears the retry marker. Both paths return before
                                // the final reset, so a chosen retry keeps _retryingTarget set.
                                if (SelectServersStepController.CurrentProtocol.Value == TargetProtocol.PLOG_ADD_TARGET_SSH)
                                {
                                    CommunicationErrorDuringDiscoveryController model = new CommunicationErrorDuringDiscoveryController(title, body);
                                    if (model.GetRetryConnectionResponse())
                                    {
                                        _retryingTarget = target;
                                        SelectServersStepController.RetryRemoteConnection();
                                    }
                                    else
                                    {
                                        SelectServersStepController.ConnectionToTargetComplete(target);
                                        _retryingTarget = null;
                                    }
                                    return;
                                }
                            }
                        }

                        
                        
                        // The CONFIG connection type has its own retry prompt. A retry returns
                        // early and calls RetryConnection, while declining marks the target
                        // complete and continues to the final reset.
                        if (SelectServersStepController.CurrentConnectionType.Type == ConnectionType.CONFIG)
                        {
                            CommunicationErrorDuringDiscoveryController model = new CommunicationErrorDuringDiscoveryController(title, body);
                            if (model.GetRetryConnectionResponse())
                            {
                                SelectServersStepController.RetryConnection();
                                return;
                            }
                            else
                            {
                                SelectServersStepController.ConnectionToTargetComplete(target);
                            }
                        }
                        else
                        {
                            // For other connection types the target is first flagged with the
                            // error text on the selection step, then handled according to whether
                            // the connection type covers several targets.
                            SelectServersStepController.SetTargetCommunicationError(target, title, body);
                            if (ConnectionTypeInstance.IsMultiTarget(SelectServersStepController.CurrentConnectionType.Type))
                            {
                                // The error dialog is shown only while errors are not being
                                // ignored, and the ignore option is offered only if the connection
                                // type allows it.
                                if (!ConnectionInstance.IgnoreErrors)
                                {
                                    bool allowIgnoreOption = ConnectionTypeInstance.CanIgnoreErrors(SelectServersStepController.CurrentConnectionType.Type);
                                    AppRunner.DiscoveryError(title, body, allowIgnoreOption);
                                }
                                // IgnoreErrors is read again rather than reused. Its value after
                                // DiscoveryError returns decides whether the cached previous
                                // credentials are dropped.
                                if (!ConnectionHelper.Instance.IgnoreErrors)
                                {
                                    CredentialsHelper.Instance.PreviousCredentials = null;
                                }
                                // The failure is recorded on the helper before the base
                                // ResumeTargetLoop is called for the multi-target case.
                                ConnectionHelper.Instance.ConnectionToTargetFailed(target);
                                LogInfo("Resuming target loop...");
                                ResumeTargetLoop();
                            }
                            else
                            {
                                // A single-target connection shows the error with no ignore option
                                // and then marks the target complete.
                                AppRunner.DiscoveryError(title, body, false);
                                SelectServersStepController.ConnectionToTargetComplete(target);
                            }
                        }
    
                    }
                    else
                    {
                        // Without a selection step, an unsupported-algorithms code is treated as a
                        // completed connection. Every other code goes to
                        // AppRunner.TargetConnectionError with the engine's title and body.
                        switch (CurrentError)
                        {
                            case ErrorCodes.PLOG_TARGET_ERROR_UNSUPPORTED_ALORITHMS:
                                ConnectionInstance.ConnectionToTargetComplete(target);
                                break;
                            default:
                                AppRunner.TargetConnectionError(title, body);
                                break;
                        }
                    }
                    // Reached on every path that did not return early, including the no-controller
                    // branch.
                    _retryingTarget = null;
                }
            ));
        }

        protected override MessageBoxPromptResultQuitContinue OnPromptToReallyQuitWhenCancelledErrantTarget()
        {
            LogInfo("OnPromptToReallyQuitWhenCancelledErrantTarget()");
            // CONTINUE is the default kept if the delegate leaves the value unchanged. Otherwise
            // the dialog's answer, read after Invoke returns, goes back to the engine.
            MessageBoxPromptResultQuitContinue response = MessageBoxPromptResultQuitContinue.CONTINUE;
            AppRunner.Invoke(new Action(() =>
            {
                response = AppRunner.OpenQuitIfConnectionErrorDialog();
            }));
            return response;
        }
        protected override MessageBoxPromptResultQuitContinue OnPromptToReallyQuitWhenCancelledErrantTargetInRunFromList()
        {
            LogInfo("OnPromptToReallyQuitWhenCancelledErrantTargetInRunFromList()");
            // Uses the same dialog and default as the previous prompt, for the run-from-list case.
            MessageBoxPromptResultQuitContinue response = MessageBoxPromptResultQuitContinue.CONTINUE;
            AppRunner.Invoke(new Action(() =>
            {
                response = AppRunner.OpenQuitIfConnectionErrorDialog();
            }));
            return response;
        }

        protected override MessageBoxPromptResult OnPromptUserForCredentials(string targetDisplayName, TargetProtocol protocol,
                                                                                                        string cachedUsername, bool isPasswordCached)
        {
            if (targetDisplayName == null) { throw new ArgumentNullException("targetDisplayName"); }
            LogInfo(string.Format("OnPromptUserForCredentials() targetDisplayName={0}, protocol={1}", targetDisplayName, protocol));


            CredentialsResponseModel response = null;

            AppRunner.Invoke(new Action(() =>
             {
                 // The dialog runs inside Invoke, and its result is read after Invoke returns. The
                 // cached username and the cached-password flag are passed through so the dialog
                 // can reflect them.
                 response = CredentialsInstance.GetCredentials(targetDisplayName, cachedUsername, isPasswordCached);
             }));

            if (response == null || response.Cancel)
            {
                // A cancelled prompt is reported to the helper by display name, directly from this
                // thread rather than through BeginInvoke.
                ConnectionInstance.ConnectionToTargetCancelled(targetDisplayName);
                return MessageBoxPromptResult.CANCEL;
            }

            // Only the SSH protocol passes the sudo and su fields. All other protocols set just
            // the user name and password.
            if (protocol == TargetProtocol.PLOG_ADD_TARGET_SSH)
            {
                SetTargetCredentials(response.UserName, response.Password, response.SudoPassword, response.suUsername, response.suPassword);
            }
            else
            {
                SetTargetCredentials(response.UserName, response.Password);
            }

            return MessageBoxPromptResult.OK;
        }

        protected override MessageBoxPromptResult OnPromptUserForSudoPassword(string targetDisplayName, bool isSudoPasswordCached)
        {
            if (targetDisplayName == null) { throw new ArgumentNullException("targetDisplayName"); }
            LogInfo(string.Format("OnPromptUserForSudoPassword() targetDisplayName={0}", targetDisplayName));

            CredentialsResponseModel response = null;


            // Without a selection step no dialog is shown, response stays null, and CANCEL is
            // returned.
            if (SelectServersStepController != null)
            {
                AppRunner.Invoke(new Action(() =>
                {
                    // The credential type is selected before GetCredentials, here Sudo. The
                    // directory and service prompts below follow the same order.
                    CredentialsInstance.SetCurrentConnection(CredentialTypes.Sudo);
                    response = CredentialsInstance.GetCredentials(targetDisplayName, string.Empty, isSudoPasswordCached);
                }));
            }

            if (response == null || response.Cancel)
            {
                return MessageBoxPromptResult.CANCEL;
            }

            // A null password from the dialog passes cache as true. Any non-null password,
            // including an empty string, passes cache as false.
            bool cache = response.Password == null;
            SetTargetSudoPassword(response.Password, cache);

            return MessageBoxPromptResult.OK;
        }

        protected override MessageBoxPromptResult OnPromptUserForActiveDirectoryCredentials(string cachedUsername, bool passwordIsCached)
        {
            LogInfo("OnPromptUserForActiveDirectoryCredentials()");

            CredentialsResponseModel response = null;


            if (SelectServersStepController != null)
            {
                AppRunner.Invoke(new Action(() =>
                {
                    CredentialsInstance.SetCurrentConnection(CredentialTypes.ActiveDirectory);
                    // No target name is passed for directory credentials. The cached username and
                    // the cached-password flag go to the dialog.
                    response = CredentialsInstance.GetCredentials(string.Empty, cachedUsername, passwordIsCached);
                }));
            }

            if (response == null || response.Cancel)
            {
                return MessageBoxPromptResult.CANCEL;
            }

            // Only the user name and password are set, through the two-argument overload.
            SetTargetCredentials(response.UserName, response.Password);
            return MessageBoxPromptResult.OK;
        }

        public override MessageBoxPromptResult OnPromptUserForUnityServicePassword(string targetDisplayName)
        {
            LogInfo(string.Format("OnPromptUserForUnityServicePassword() targetDisplayName={0}", targetDisplayName));

            CredentialsResponseModel response = null;

            // Unlike the sudo and directory prompts, this one does not need a selection step. It
            // always opens the dialog, with no cached username and no cached password.
            AppRunner.Invoke(new Action(() =>
            {
                CredentialsInstance.SetCurrentConnection(CredentialTypes.UnityService);
                response = CredentialsInstance.GetCredentials(targetDisplayName, string.Empty, false);
            }));
            if (response == null || response.Cancel)
            {
                return MessageBoxPromptResult.CANCEL;
            }

            SetUnityServicePassword(response.Password);
            return MessageBoxPromptResult.OK;
        }

        protected override void OnDisplayActiveDirectorySearchFatalError(string title, string body)
        {
            LogInfo(string.Format("OnDisplayActiveDirectorySearchFatalError() title=\"{0}\" body=\"{1}\"", title, body));

            // Without a selection step the error is only logged.
            if (SelectServersStepController != null)
            {
                AppRunner.Invoke(new Action(() =>
                {
                    SelectServersStepController.ShowADSearchError(title, body);
                }));
            }
        }

        protected override void OnActiveDirectoryScanComplete(ActiveDirectoryScanResults scanResults)
        {
            LogInfo("OnActiveDirectoryScanComplete()");
            // Results are shown only when a selection step exists and the scan returned at least
            // one server. They are stored with UpdateScanResults before DisplayADScanResults shows
            // them.
            if (SelectServersStepController != null && scanResults != null && scanResults.Servers != null && scanResults.Servers.Length > 0)
            {
                AppRunner.Invoke(new Action(() =>
                {
                    SelectServersStepController.UpdateScanResults(scanResults);
                    SelectServersStepController.DisplayADScanResults();
                }));
            }
        }

        protected override void OnActiveDirectoryAutoConnectComplete(ActiveDirectoryScanResults scanResults)
        {
            LogInfo("OnActiveDirectoryAutoConnectComplete()");

            // Stores the results without displaying them. The controller check is made inside the
            // UI delegate, and scanResults is passed even if null.
            AppRunner.Invoke(new Action(() =>
            {
                if (SelectServersStepController != null)
                {
                    SelectServersStepController.UpdateScanResults(scanResults);
                }
            }));
        }

        protected override DotNetPLog.MessageBoxPromptResultOkCancel OnVmwareClusterSelection(DotNetPLog.Target target, DotNetPLog.VmwareClusterDescriptor[] clusters)
        {
            if (target == null) { throw new ArgumentNullException("target"); }
            if (clusters == null) { throw new ArgumentNullException("clusters"); }
            LogInfo(string.Format("OnVmwareClusterSelection() tareget={0}", target.Name));
            // CANCEL is returned when no selection step exists. In Automatic mode OK is returned
            // without showing the cluster list. Other modes return whatever the selection dialog
            // answers.
            MessageBoxPromptResultOkCancel intent = MessageBoxPromptResultOkCancel.CANCEL;

            if (SelectServersStepController != null)
            {
                AppRunner.Invoke(new Action(() =>
                {
                    if (AppRunner.Settings.CollectorMode != CollectorMode.Automatic)
                    {
                        intent = SelectServersStepController.DisplayVmwareClusterDescriptorsForSelection(clusters);
                    }
                    else
                    {
                        intent = MessageBoxPromptResultOkCancel.OK;
                    }
                }));
            }

            return intent;
        }

        protected override bool OnVmwareTargetRequiresClientSslCertificate(Target target)
        {
            if (target == null) { throw new ArgumentNullException("target"); }
            LogInfo(string.Format("OnVmwareTargetRequiresClientSslCertificate() target={0}", target.Name));

            if (SelectServersStepController != null)
            {
                // The dialogs open on the UI thread, like the other prompts, while the engine
                // thread waits for the answer.
                VmwareSslCertificateOption response = VmwareSslCertificateOption.NONE;
                AppRunner.Invoke(new Action(() =>
                {
                    response = SelectServersStepController.DisplayVmwareSslCertificateOptions(target);
                }));
                // NONE returns false at once, with no retry. Each of the other three options
                // applies its certificate choice, then falls through to the retry below and
                // returns true.
                switch (response)
                {
                    case VmwareSslCertificateOption.NONE:
                        return false;
                    case VmwareSslCertificateOption.WINDOWS_CERT_STORE:
                        VmwareShowWindowsCredentialStoreAndLetUserPickSslClientCert(target);
                        break;
                    case VmwareSslCertificateOption.CHOOSE_FILES:
                        // The file picker also runs through Invoke. Its result, which may be null,
                        // goes to the engine unchanged.
                        string[] files = null;
                        AppRunner.Invoke(new Action(() =>
                        {
                            files = UtilityHelper.OpenFileDialog();
                        }));
                        VmwareLoadSslCertsFromFilenames(target, files);
                        break;
                    case VmwareSslCertificateOption.CLEAR:
                        SetVmwareTargetDoNotUseClientSslCert(target);
                        break;
                }
                VmwareRetryConnectionAfterSettingCerts(target);
                return true;
            }
            // Without a selection step no certificate options are offered, and false is returned.
            return false;
        }

        /// <summary>
        /// targetDisplayName is not used. The begin time and duration go to the range dialog, and a
        /// true result from SetDateTimeRange is returned as CANCEL, false as OK.
        /// </summary>
        public override MessageBoxPromptResult OnPromptForUnityArchiveRange(string targetDisplayName, DateTime begin, TimeSpan duration)
        {
            bool cancelled = false; ;
            AppRunner.Invoke(new Action(() =>
            {
                cancelled = UtilityHelper.SetDateTimeRange(begin, duration);
            }));
            if (!cancelled)
            {
                return MessageBoxPromptResult.OK;
            }
            return MessageBoxPromptResult.CANCEL;
        }
    }
}
