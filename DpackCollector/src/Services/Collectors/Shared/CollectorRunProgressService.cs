/*
 * Builds the view model for the run-progress modal and keeps it up to date during a run. Either
 * public factory creates a fresh model with pause and cancel commands, sets the upload or package
 * header, and stores it as the current model. UpdateProgressBar and UpdateProgressBarStatus then
 * change that stored model, and they do nothing until one factory has been called. The pause
 * command switches the model between paused and running and tells the runner to pause or resume
 * the uploader. The status updater picks header texts from the runner's output-option setting.
 */
using System;

using DotNetPLog;

using DpackCollector.Controllers.Windows.Collectors;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Services.Collectors.Shared
{
    public class CollectorRunProgressService : BaseModalService
    {
        private readonly CollectorRunProgressController _controller;
        private CollectorRunProgressViewModel _viewModel;

        public CollectorRunProgressService(CollectorRunProgressController controller)
        {
            _controller = controller;
        }

        /// <summary>
        /// Marks the model as a live run and makes it the target of later progress and status
        /// updates.
        /// </summary>
        public CollectorRunProgressViewModel GetUploadNowViewModel()
        {
            var viewModel = GetViewModel();
            viewModel.ProgressBarHeader = Strings.GetString(Strings.StringIndex.CollectorRunProgress_HeaderUploadNow);
            viewModel.IsLiveRun = true;
            _viewModel = viewModel;
            return viewModel;
        }

        /// <summary>
        /// Same as the upload variant but flagged as not live, with the package-creation header.
        /// </summary>
        public CollectorRunProgressViewModel GetPackageViewModel()
        {
            var viewModel = GetViewModel();
            viewModel.ProgressBarHeader = Strings.GetString(Strings.StringIndex.CollectorRunProgress_HeaderCreatePackage);
            viewModel.IsLiveRun = false;
            _viewModel = viewModel;
            return viewModel;
        }

        #region Updates
        /// <summary>
        /// The value is written unclamped; PauseUpload treats 100 as finished, so callers are
        /// expected to report on a 0–100 scale.
        /// </summary>
        public void UpdateProgressBar(double updateValue)
        {
            if (_viewModel != null)
            {
                _viewModel.ProgressBarProgress = updateValue;
            }
        }
        public void UpdateProgressBarStatus(ProgressStatus status)
        {
            // A status equal to the current one is ignored, so repeated reports cause no header
            // churn.
            if (_viewModel != null && status != _viewModel.Status)
            {
                // Equivalent to "not paused, or status is not Running": while paused, an incoming
                // Running is dropped and the Paused header stays, but Error or Reconnecting still
                // apply.
                if ((status != ProgressStatus.Running && _viewModel.IsPaused) || !_viewModel.IsPaused)
                {
                    // Live mode comes from the runner's settings, not from the model's IsLiveRun:
                    // any output option other than CreatePackage or Backup counts as live, so an
                    // Error during Backup shows the package-error header.
                    var isLiveRun = AppRunner.Settings.OutputOption != CollectorRunOutputOptions.CreatePackage && AppRunner.Settings.OutputOption != CollectorRunOutputOptions.Backup;
                    // Statuses without a case here, such as Complete or None, keep the current
                    // header but are still stored below.
                    switch (status)
                    {
                        case ProgressStatus.Running:
                            _viewModel.ProgressBarHeader = isLiveRun ? Strings.GetString(Strings.StringIndex.CollectorRunProgress_HeaderUploadNow) : Strings.GetString(Strings.StringIndex.CollectorRunProgress_HeaderCreatePackage);
                            break;
                        case ProgressStatus.Pause:
                            _viewModel.ProgressBarHeader = Strings.GetString(Strings.StringIndex.CollectorRunProgress_HeaderPaused);
                            break;
                        case ProgressStatus.Reconnecting:
                            _viewModel.ProgressBarHeader = Strings.GetString(Strings.StringIndex.CollectorRunProgress_HeaderReconnecting);
                            break;
                        case ProgressStatus.Error:
                            _viewModel.ProgressBarHeader = isLiveRun ? Strings.GetString(Strings.StringIndex.CollectorRunProgress_HeaderUploaderNowError) : Strings.GetString(Strings.StringIndex.CollectorRunProgress_HeaderCreatePackageError);
                            break;
                        case ProgressStatus.PreparingUpload:
                            _viewModel.ProgressBarHeader = Strings.GetString(Strings.StringIndex.CollectorRunProgress_HeaderProcessing);
                            break;
                    }
                    _viewModel.Status = status;
                }
            }
        }
        #endregion

        #region PrivateHelpers
        private CollectorRunProgressViewModel GetViewModel()
        {
            // Every call starts a new model at zero progress, unpaused, with the Pause label.
            var viewModel = new CollectorRunProgressViewModel() { ProgressBarProgress = 0d, PauseButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Pause), CancelButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Cancel), IsPaused = false };
            // The closure captures this particular model, so its button keeps toggling that model
            // even after a later factory call replaces the stored one.
            Action<object> onPause = x =>
            {
                PauseUpload(viewModel);
            };
            viewModel.PauseButtonAction = new RelayCommand(onPause);
            Action<object> onCancel = x =>
            {
                // Cancel goes straight to the runner; this service changes no model state for it.
                AppRunner.CancelCollector();
            };
            viewModel.CancelButtonAction = new RelayCommand(onCancel);
            return viewModel;
        }
        private void PauseUpload(CollectorRunProgressViewModel viewModel)
        {
            // Toggling is allowed while progress is below 100, and resuming is always allowed; at
            // 100 and not paused, a click does nothing.
            if (viewModel.ProgressBarProgress < 100.0d || viewModel.IsPaused)
            {
                if (viewModel.IsPaused)
                {
                    // The flag is flipped before the runner call, so the model already shows
                    // running when the uploader resumes.
                    viewModel.IsPaused = !viewModel.IsPaused;
                    AppRunner.ResumeUploader();
                }
                else
                {
                    viewModel.IsPaused = !viewModel.IsPaused;
                    AppRunner.PauseUploader();
                }
                // The button label names the next action: Resume while paused, Pause otherwise.
                viewModel.PauseButtonText = viewModel.IsPaused ? Strings.GetString(Strings.StringIndex.GenericButtonText_Resume) : Strings.GetString(Strings.StringIndex.GenericButtonText_Pause);
            }
        }
        #endregion
    }
}
