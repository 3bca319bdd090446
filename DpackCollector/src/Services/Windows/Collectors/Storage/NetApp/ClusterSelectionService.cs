/*
 * Drives the address-and-credentials step for several storage collection types. GetViewModel picks
 * a per-type builder and stores the result in the inherited _viewModel field, then adds the
 * performance flag and a Next command. GetTarget, GetCredentialsResponseModel and ConnectToTarget
 * all read that same field, so GetViewModel must run first. When Next fires, ConnectToTarget
 * registers the controller with the credentials and connection singletons, records the address,
 * starts the connection for the current asset type, and copies the chosen duration and performance
 * choice into AppRunner.Settings. SetDurationOptions separately fills the duration list, whose
 * contents depend on the run's output option.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security;
using DotNetPLog;
using DpackCollector.Controllers.Windows.Collectors;
using DpackCollector.Helper;
using DpackCollector.Models.Commands;
using DpackCollector.Models.DataModels;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Services.Windows.Collectors.Storage.NetApp
{
    public class ClusterSelectionService : CredentialsServiceBase<ClusterSelectionController, ClusterSelectionViewModel>
    {
        public ClusterSelectionService(ClusterSelectionController controller)
            : base(controller)
        {
        }

        public ClusterSelectionViewModel GetViewModel(CollectionType collectionType)
        {
            // Each listed type except the last gets a freshly built view model; for the last one
            // nothing is built, so the lines below apply to whatever _viewModel already holds.
            switch (collectionType)
            {
                case CollectionType.NetApp:
                    _viewModel = GetNetAppViewModel();
                    break;
                case CollectionType.Isilon:
                    _viewModel = GetIsilonViewModel();
                    break;
                case CollectionType.Unity:
                    _viewModel = GetUnityViewModel();
                    break;
                case CollectionType.TSM:
                    break;
            }

            // Only one collection type reports performance as available; see
            // IsPerformanceAvailable.
            _viewModel.IsPerformanceOptionAvailable = IsPerformanceAvailable(collectionType);

            // Next stays disabled until the address and username are non-empty and at least one
            // password character is in the SecureString; the lambdas read _viewModel when they
            // run, so they follow later edits to that instance.
            _viewModel.NextButtonAction = new RelayCommand(
                x => !string.IsNullOrEmpty(_viewModel.AddressText)
                        && !string.IsNullOrEmpty(_viewModel.UsernameText)
                        && _viewModel.Password.Value.Length > 0,
                x => ConnectToTarget(_viewModel.AddressText));

            return _viewModel;
        }

        /// <summary>
        /// Returns the address typed on the current view model, which exists only after
        /// GetViewModel has set _viewModel.
        /// </summary>
        public string GetTarget()
        {
            return _viewModel.AddressText;
        }

        /// <summary>
        /// Pairs the entered username with the password field's SecureString value for the
        /// credentials flow that ConnectToTarget sets up.
        /// </summary>
        public override CredentialsResponseModel GetCredentialsResponseModel()
        {
            return new CredentialsResponseModel { UserName = _viewModel.UsernameText, Password = _viewModel.Password.Value };
        }

        #region View-Model helper methods

        /// <summary>
        /// Builds the screen for one of the two limited-preview types: it has no duration or
        /// configuration-option labels, and performance collection is switched off.
        /// </summary>
        private ClusterSelectionViewModel GetIsilonViewModel()
        {
            ClusterSelectionViewModel viewModel = new ClusterSelectionViewModel
            {
                AddressLabel = Strings.GetString(Strings.StringIndex.ClusterSelection_AddressLabel),
                UsernameLabel = Strings.GetString(Strings.StringIndex.GenericTextBoxLabel_Username),
                ParagraphOne = Strings.GetString(Strings.StringIndex.ClusterSelection_Isilon_ParagraphOne),
                CancelButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Cancel),
                NextButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Next),
                Password = new Models.Classes.SecureStringField
                {
                    Label = Strings.GetString(Strings.StringIndex.GenericTextBoxLabel_Password),
                    Value = new SecureString()
                }
            };

            // In limited preview, the second and third paragraphs carry the preview notice;
            // otherwise they stay unset.
            if (IsLimitedPreview(CollectionType.Isilon))
            {
                viewModel.ParagraphTwo = Strings.GetString(Strings.StringIndex.Isilon_ParagraphOne_LimitedPreviewMessage);
                viewModel.ParagraphThree = Strings.GetString(Strings.StringIndex.Isilon_ParagraphTwo_LimitedPreviewMessage);
            }

            viewModel.WithPerformanceCollection = false;

            viewModel.CancelButtonAction = new RelayCommand(x => AppRunner.ResetCollectorProcess(CollectorRunOutputOptions.None));

            return viewModel;
        }

        /// <summary>
        /// This is the only builder that sets the configuration-versus-performance labels and the
        /// duration label, and it turns WithPerformanceCollection on, in line with
        /// IsPerformanceAvailable.
        /// </summary>
        private ClusterSelectionViewModel GetNetAppViewModel()
        {
            ClusterSelectionViewModel viewModel = new ClusterSelectionViewModel
            {
                // Paragraphs
                ParagraphOne = Strings.GetString(Strings.StringIndex.ClusterSelection_ParagraphOne),
                ParagraphTwo = Strings.GetString(Strings.StringIndex.ClusterSelection_ParagraphTwo),
                ParagraphThree = string.Format
                (
                    Strings.GetString(Strings.StringIndex.ClusterSelection_ParagraphThree),
                    "https://support.example/hc/en-us/categories/360000484853"
                ),

                // Labels
                ConfigAndPerformanceLabel = Strings.GetString(Strings.StringIndex.RadioButton_ConfigAndPerformance),
                ConfigOnlyLabel = Strings.GetString(Strings.StringIndex.RadioButton_ConfigOnly),
                AddressLabel = Strings.GetString(Strings.StringIndex.ClusterSelection_AddressLabel),
                UsernameLabel = Strings.GetString(Strings.StringIndex.GenericTextBoxLabel_Username),
                CancelButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Cancel),
                DurationLabel = Strings.GetString(Strings.StringIndex.Generic_PerformanceDuration),
                NextButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Next),
                WithPerformanceCollection = true,

                Password = new Models.Classes.SecureStringField
                {
                    Label = Strings.GetString(Strings.StringIndex.GenericTextBoxLabel_Password),
                    Value = new SecureString()
                }
            };

            // For this type, the preview notice goes into its own property rather than into the
            // paragraphs.
            if (IsLimitedPreview(CollectionType.NetApp))
            {
                viewModel.NetAppLimitedPreviewMessage = Strings.GetString(Strings.StringIndex.NetApp_LimitedPreviewMessage);
            }

            viewModel.CancelButtonAction = new RelayCommand(x => AppRunner.ResetCollectorProcess(CollectorRunOutputOptions.None));

            return viewModel;
        }

        /// <summary>
        /// Builds the plainest screen: one literal paragraph, address, username and password
        /// fields, and performance collection off; it is not treated as limited preview.
        /// </summary>
        private ClusterSelectionViewModel GetUnityViewModel()
        {
            ClusterSelectionViewModel viewModel = new ClusterSelectionViewModel
            {
                // Paragraphs
                ParagraphOne = "Add an array by entering the DNS name or IP address and authentication",

                // Labels
                AddressLabel = Strings.GetString(Strings.StringIndex.ClusterSelection_AddressLabel),
                UsernameLabel = Strings.GetString(Strings.StringIndex.GenericTextBoxLabel_Username),

                // Buttons
                CancelButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Cancel),
                NextButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Next),

                Password = new Models.Classes.SecureStringField
                {
                    Label = Strings.GetString(Strings.StringIndex.GenericTextBoxLabel_Password),
                    Value = new SecureString()
                }
            };

            viewModel.WithPerformanceCollection = false;

            viewModel.CancelButtonAction = new RelayCommand(x => AppRunner.ResetCollectorProcess(CollectorRunOutputOptions.None));

            return viewModel;
        }

        /// <summary>
        /// Fills DurationOptions and picks SelectedDuration. The list always holds 10 minutes and
        /// 4, 8, 12 and 24 hours; with the UploadNow output option it also holds 2 to 7 days. A
        /// null view model is ignored.
        /// </summary>
        public void SetDurationOptions(ClusterSelectionViewModel viewModel)
        {
            if (viewModel == null)
            {
                return;
            }

            List<KeyValuePair<TimeSpan, string>> options = new List<KeyValuePair<TimeSpan, string>>();

            string durationSingularFormatString = Strings.GetString(Strings.StringIndex.DurationLabel_Minutes);
            options.Add(new KeyValuePair<TimeSpan, string>(new TimeSpan(0, 10, 00), string.Format(durationSingularFormatString, 10)));

            string durationPluralFormatString = Strings.GetString(Strings.StringIndex.DurationLabel_Hours);

            foreach (int hours in new int[] { 4, 8, 12, 24 })
            {
                TimeSpan durationTimeSpan = new TimeSpan(hours, 0, 0);
                options.Add(new KeyValuePair<TimeSpan, string>(durationTimeSpan, string.Format(durationPluralFormatString, hours)));
            }

            if (AppRunner.Settings.OutputOption == CollectorRunOutputOptions.UploadNow)
            {
                string daysFormatString = Strings.GetString(Strings.StringIndex.DurationLabel_Days);
                for (int days = 2; days <= 7; days++)
                {
                    TimeSpan durationTimeSpan = new TimeSpan(days * 24, 0, 0);
                    options.Add(new KeyValuePair<TimeSpan, string>(durationTimeSpan, string.Format(daysFormatString, days)));
                }
            }

            // The default is 1440 minutes (24 hours). A previously chosen duration is kept if it
            // is non-zero and either the run uploads now or the duration is under 24 hours. For
            // example, 8 hours without UploadNow gives 480 minutes and matches the 8-hour entry.
            // Three days without UploadNow fails the test, so the 24-hour entry is picked, which
            // fits because day entries are absent in that case.
            int selectedMinutes = 1440;
            if (viewModel.SelectedDuration.TotalHours != 0 && (AppRunner.Settings.OutputOption == CollectorRunOutputOptions.UploadNow ||
                                                               viewModel.SelectedDuration.TotalHours < 24))
            {
                selectedMinutes = (int)viewModel.SelectedDuration.TotalMinutes;
            }
            viewModel.DurationOptions = new ObservableCollection<KeyValuePair<TimeSpan, string>>(options);
            // The match is by whole minutes. If a kept value matches no entry, FirstOrDefault
            // yields a default pair and SelectedDuration becomes TimeSpan.Zero.
            viewModel.SelectedDuration = viewModel.DurationOptions.FirstOrDefault(
                x => x.Key.TotalMinutes == selectedMinutes).Key;
        }

        /// <summary>
        /// Runs from the Next command with the typed address. The credentials helper is pointed at
        /// this controller first. The connection helper then gets a new provider wrapping the
        /// controller, plus the target address, before StartConnection is called on the current
        /// asset type.
        /// </summary>
        private void ConnectToTarget(string address)
        {
            // Set instance for responding to credentials
            SingeltonBase<CredentialsHelper>.Instance.SetCurrentConnection(_controller, false);

            // Store current session
            SingeltonBase<ConnectionHelper>.Instance.SetCurrentConnection(new ServerConnectionProvider(_controller));

            // Store in dpackcollector services
            SingeltonBase<ConnectionHelper>.Instance.SetCurrentTarget(address);

            // Begin Array Connection
            AppRunner.Settings.CurrentAssetType.StartConnection();
            // Duration and the performance choice are copied into AppRunner.Settings only after
            // StartConnection has been called.
            AppRunner.Settings.Duration = _viewModel.SelectedDuration;
            AppRunner.Settings.WithPerformanceCollection = _viewModel.WithPerformanceCollection;
        }

        /// <summary>
        /// Returns true for two of the handled types, whose builders show a preview notice; every
        /// other type returns false.
        /// </summary>
        private bool IsLimitedPreview(CollectionType collectionType)
        {
            switch (collectionType)
            {
                case CollectionType.NetApp:
                case CollectionType.Isilon:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only one type returns true; its builder is also the one that turns performance
        /// collection on by default.
        /// </summary>
        private bool IsPerformanceAvailable(CollectionType collectionType)
        {
            switch (collectionType)
            {
                case CollectionType.NetApp:
                    return true;
                default:
                    return false;
            }
        }

        #endregion
    }
}
