/*
 * Builds the file-selection screen for the current collection type and manages the list of files
 * the user picks for it. GetViewModel chooses a per-type builder for the header and description
 * texts, then adds the shared button texts and commands and keeps the result in _viewModel. The
 * browse command opens a file dialog filtered by GetValidFileTypes and GetValidFilePrefix, checks
 * Avamar files, and adds each path to FileAttribs, replacing the single entry for types that allow
 * only one file. Next hands the list to AppRunner.Settings, checks the first file for VMAX, and
 * then moves the controller on.
 */
using DotNetPLog;
using DpackCollector.Controllers.Windows.Collectors;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility.Enums;
using DpackCollector.Utility.Helper;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using StringIndex = DotNetPLog.Strings.StringIndex;
using AvamarValidationStatus = DotNetPLog.DotNetPLog.AvamarValidationStatus;

namespace DpackCollector.Services.Collectors
{
	public class FileSelectionService : BaseModalService
	{
		private FileSelectionController _controller;
		/// <summary>
		/// Holds the model last returned by GetViewModel; RemoveSelectedFile works on this one, not
		/// on the model the button belongs to.
		/// </summary>
		private FileSelectionViewModel _viewModel;

		public FileSelectionService(FileSelectionController controller)
		{
			_controller = controller;
		}

		/// <summary>
		/// The type builder sets the header, paragraph and back text. XtremIO, Unity, DataDomain,
		/// NetApp, Isilon and any other type keep the blank model created first, so they get only
		/// the shared buttons set below. isLegacy matters only for VMAX.
		/// </summary>
		public FileSelectionViewModel GetViewModel(bool isLegacy = false)
		{
			FileSelectionViewModel viewModel = new FileSelectionViewModel();

			switch (AppRunner.Settings.CurrentCollectionType)
			{
				case CollectionType.ClariionVNX:
					viewModel = GetClariionVNXViewModel();
					break;
				case CollectionType.VMAX:
					viewModel = GetVMAXViewModel(isLegacy);
					break;
				case CollectionType.Avamar:
					viewModel = GetAvamarViewModel();
					break;
				case CollectionType.Commvault:
					viewModel = GetCommvaultViewModel();
					break;
				case CollectionType.Networker:
					viewModel = GetNetworkerViewModel();
					break;
				case CollectionType.Netbackup:
					viewModel = GetNetBackupViewModel();
					break;
				case CollectionType.TSM:
					viewModel = GetTSMViewModel();
					break;
				case CollectionType.Veeam:
					viewModel = GetVeeamViewModel();
					break;
				case CollectionType.XtremIO:
					break;
				case CollectionType.Unity:
					break;
				case CollectionType.DataDomain:
					break;
				case CollectionType.NetApp:
					break;
				case CollectionType.Isilon:
					break;
				default:
					break;
			}

			viewModel.BrowseForFileButtonText = Strings.GetString(StringIndex.FileSelection_BrowseForFile);
			viewModel.CancelButtonText = Strings.GetString(StringIndex.GenericButtonText_Cancel);
			viewModel.NextButtonText = Strings.GetString(StringIndex.GenericButtonText_Next);
			// Replaced after the type builder runs, so every call starts with an empty file list.
			viewModel.FileAttribs = new ObservableCollection<FileAttribs>();

			viewModel.BrowseForFileButtonAction = new RelayCommand(x => { FileSelectionProcess(viewModel); });
			// Back is enabled only for the types CanGoBack accepts, so Avamar, Commvault and Veeam
			// get a disabled Back button even though Veeam sets its text.
			viewModel.BackButtonAction = new RelayCommand(x => CanGoBack(AppRunner.Settings.CurrentCollectionType), x => { _controller.GoBack(); });
			viewModel.CancelButtonAction = new RelayCommand(x => { AppRunner.ResetCollectorProcess(CollectorRunOutputOptions.None); });
			// Next stays disabled until at least one file is listed, which lets GoNextStep read
			// the first entry without a count check.
			viewModel.NextButtonAction = new RelayCommand(x => viewModel.FileAttribs.Count > 0, x => { GoNextStep(viewModel); });

			_viewModel = viewModel;
			return viewModel;
		}

		#region Private Methods
		
		private FileSelectionViewModel GetClariionVNXViewModel()
		{
			FileSelectionViewModel viewModel = new FileSelectionViewModel
			{
				HeaderText = Strings.GetString(StringIndex.FileSelection_HeaderGeneral),
				ParagraphOneText = Strings.GetString(StringIndex.FileSelection_DescriptionClariionVNX),
				BackButtonText = Strings.GetString(StringIndex.GenericButtonText_Back)
			};

			return viewModel;
		}
		/// <summary>
		/// No BackButtonText is set here, and CanGoBack keeps Back disabled for Avamar.
		/// </summary>
		private FileSelectionViewModel GetAvamarViewModel()
		{
			FileSelectionViewModel viewModel = new FileSelectionViewModel
			{
				HeaderText = Strings.GetString(StringIndex.FileSelection_HeaderGeneral),
				ParagraphOneText = Strings.GetString(StringIndex.FileSelection_DescriptionAvamar),
			};

			return viewModel;
		}
		/// <summary>
		/// Both branches build the same header, paragraph and back texts.
		/// </summary>
		private FileSelectionViewModel GetVMAXViewModel(bool isLegacy)
		{
			if (isLegacy)
			{
				return GetVMAXLegacyViewModel();
			}
			else
			{
				return GetVMAX3ViewModel();
			}
		}
		private FileSelectionViewModel GetVMAXLegacyViewModel()
		{
			FileSelectionViewModel viewModel = new FileSelectionViewModel
			{
				HeaderText = Strings.GetString(StringIndex.FileSelection_HeaderGeneral),
				ParagraphOneText = string.Format(Strings.GetString(StringIndex.FileSelection_DescriptionVMAX), "https://support.example/hc/en-us/articles/115012592148"),
				BackButtonText = Strings.GetString(StringIndex.GenericButtonText_Back)
			};

			return viewModel;
		}
		private FileSelectionViewModel GetVMAX3ViewModel()
		{
			FileSelectionViewModel viewModel = new FileSelectionViewModel
			{
				HeaderText = Strings.GetString(StringIndex.FileSelection_HeaderGeneral),
				ParagraphOneText = string.Format(Strings.GetString(StringIndex.FileSelection_DescriptionVMAX), "https://support.example/hc/en-us/articles/115012592148"),
				BackButtonText = Strings.GetString(StringIndex.GenericButtonText_Back)
			};

			return viewModel;
		}
		private FileSelectionViewModel GetCommvaultViewModel()
		{
			FileSelectionViewModel viewModel = new FileSelectionViewModel
			{
				HeaderText = Strings.GetString(StringIndex.FileSelection_HeaderSelectFile),
				ParagraphOneText = Strings.GetString(StringIndex.FileSelection_DescriptionCommvault),
			};

			return viewModel;
		}
		/// <summary>
		/// Networker, NetBackup and TSM all use the same tar-file paragraph text.
		/// </summary>
		private FileSelectionViewModel GetNetworkerViewModel()
		{
			FileSelectionViewModel viewModel = new FileSelectionViewModel
			{
				HeaderText = Strings.GetString(StringIndex.FileSelection_HeaderGeneral),
				ParagraphOneText = Strings.GetString(StringIndex.FileSelection_HeaderTarFile),
				BackButtonText = Strings.GetString(StringIndex.GenericButtonText_Back)
			};

			return viewModel;
		}
		private FileSelectionViewModel GetNetBackupViewModel()
		{
			FileSelectionViewModel viewModel = new FileSelectionViewModel
			{
				HeaderText = Strings.GetString(StringIndex.FileSelection_HeaderGeneral),
				ParagraphOneText = Strings.GetString(StringIndex.FileSelection_HeaderTarFile),
				BackButtonText = Strings.GetString(StringIndex.GenericButtonText_Back)
			};

			return viewModel;
		}
		private FileSelectionViewModel GetTSMViewModel()
		{
			FileSelectionViewModel viewModel = new FileSelectionViewModel
			{
				HeaderText = Strings.GetString(StringIndex.FileSelection_HeaderGeneral),
				ParagraphOneText = Strings.GetString(StringIndex.FileSelection_HeaderTarFile),
				BackButtonText = Strings.GetString(StringIndex.GenericButtonText_Back)
			};

			return viewModel;
		}
		private FileSelectionViewModel GetVeeamViewModel()
		{
			FileSelectionViewModel viewModel = new FileSelectionViewModel
			{
				HeaderText = Strings.GetString(StringIndex.FileSelection_HeaderGeneral),
				ParagraphOneText = Strings.GetString(StringIndex.FileSelection_HeaderSelectFile),
				BackButtonText = Strings.GetString(StringIndex.GenericButtonText_Back)
			};

			return viewModel;
		}

		/// <summary>
		/// Extensions carry no leading dot and may be compound, such as "sql.gz" or "tar.gz".
		/// Commvault and Veeam share one list. Types without a case get an empty list, which is
		/// passed to the dialog unchanged.
		/// </summary>
		private List<string> GetValidFileTypes(CollectionType type)
		{
			List<string> extentions = new List<string>();

			switch (type)
			{
				case CollectionType.ClariionVNX:
					extentions.Add("zip");
					extentions.Add("xml");
					break;

				case CollectionType.Avamar:
					extentions.Add("sql.gz");
					break;

				case CollectionType.VMAX:
					extentions.Add("bin");
					break;

				case CollectionType.Commvault:
				case CollectionType.Veeam:
					extentions.Add("dmp");
					extentions.Add("bak");
					break;

				case CollectionType.Networker:
				case CollectionType.Netbackup:
				case CollectionType.TSM:
					extentions.Add("tar.gz");
					break;

				case CollectionType.XtremIO:
					break;

				case CollectionType.Unity:
					break;

				case CollectionType.DataDomain:
					break;

				case CollectionType.NetApp:
					break;

				case CollectionType.Isilon:
					break;

				default:
					break;
			}

			return extentions;
		}
		/// <summary>
		/// Returns a file-name pattern with a trailing wildcard. For example, Networker limits the
		/// dialog to names matching "nwquick_*", while every type not listed accepts any name
		/// through "*".
		/// </summary>
		private string GetValidFilePrefix(CollectionType type)
		{
			switch (type)
			{
				case CollectionType.Netbackup:
					return "quick_*";
				case CollectionType.Networker:
					return "nwquick_*";
				case CollectionType.TSM:
					return "LO_TSM_*";
				default:
					return "*";
			}
		}
		/// <summary>
		/// Each selected path becomes a FileAttribs row with its own remove command. The collection
		/// type decides whether the row is validated, appended, or replaces the current single
		/// entry.
		/// </summary>
		private void FileSelectionProcess(FileSelectionViewModel viewModel)
		{
			List<string> extentions = GetValidFileTypes(AppRunner.Settings.CurrentCollectionType);
			var filePaths = UtilityHelper.OpenFileDialog(false, extentions, GetValidFilePrefix(AppRunner.Settings.CurrentCollectionType));

			// An empty array leaves the list untouched.
			if (filePaths.Length > 0)
			{
				foreach (var filePath in filePaths)
				{
					FileAttribs item = new FileAttribs();
					item.FilePath = filePath;
					item.FileName = Path.GetFileName(filePath);
					item.RemoveButtonText = Strings.GetString(StringIndex.GenericButtonText_Remove);
					item.RemoveButtonAction = new RelayCommand(param => RemoveSelectedFile(param));

					switch (AppRunner.Settings.CurrentCollectionType)
					{
						//Check for validity of Avamar file				
						case CollectionType.Avamar:
							string error = string.Empty;
							// Any status other than the enum's default value counts as a failure,
							// and the error text from the out parameter is shown to the user.
							AvamarValidationStatus avamarValidationStatus = TargetManager.Instance.IsAvamarFileValid(item.FilePath, out error);
							if (avamarValidationStatus != default(AvamarValidationStatus))
							{
								AppRunner.DisplayErrorMessage(Strings.GetString(StringIndex.FolderSelection_Avamar_InvalidFile), error, false);
								// This return leaves the whole method, so paths after the invalid
								// one are skipped, while files already added in this pass stay in
								// the list.
								return;
							}

							// For single-file types, the new item overwrites index 0, so the list
							// never grows past one. If the dialog returns several paths, the last
							// one processed stays.
							if (!FileSelectionHelper.CanHaveMultipleFiles(AppRunner.Settings.CurrentCollectionType) && viewModel.FileAttribs.Count > 0)
							{
								viewModel.FileAttribs[0] = item;
							}
							else
							{
								viewModel.FileAttribs.Add(item);
							}
							break;

						case CollectionType.VMAX:
						case CollectionType.ClariionVNX:
						case CollectionType.Networker:
						case CollectionType.Netbackup:
						case CollectionType.Commvault:
						case CollectionType.Veeam:
							if (!FileSelectionHelper.CanHaveMultipleFiles(AppRunner.Settings.CurrentCollectionType) && viewModel.FileAttribs.Count > 0)
							{
								viewModel.FileAttribs[0] = item;
							}
							else
							{
								viewModel.FileAttribs.Add(item);
							}
							break;

						// TSM and types without a case land here and always append, with no
						// single-file check.
						default:
							viewModel.FileAttribs.Add(item);
							break;
					}

					// Refreshes the list box after each item, so the bound list shows the change.
					this._controller.Panel.lsbFile.Items.Refresh();
				}
			}
		}
		/// <summary>
		/// The parameter is the row's FileAttribs passed by the remove button. A value of any other
		/// type makes the cast throw InvalidCastException.
		/// </summary>
		private void RemoveSelectedFile(object item)
		{
			_viewModel.FileAttribs.Remove((FileAttribs)item);
			_controller.Panel.lsbFile.Items.Refresh();
		}

		/// <summary>
		/// The list is stored in Settings before the VMAX check. A failed check therefore keeps the
		/// user on this screen, but FileList has already been assigned. Only the first file is
		/// checked against the SYMAPI database support test.
		/// </summary>
		private void GoNextStep(FileSelectionViewModel viewModel)
		{
			AppRunner.Settings.FileList = viewModel.FileAttribs;

			if (AppRunner.Settings.CurrentCollectionType == CollectionType.VMAX)
			{
				string filePath = AppRunner.Settings.FileList[0].FilePath;
				TargetManager targetManager = TargetManager.Instance;
				bool result;

				result = targetManager.IsSymapiDbSupported(filePath);

				if (result == false)
				{
					AppRunner.DisplayErrorMessage(Strings.GetString(StringIndex.FileSelection_InvalidSymapiFileHeader), Strings.GetString(StringIndex.FileSelection_InvalidSymapiFileBody), false);
					return;
				}
			}

			_controller.GoNext();
		}
		/// <summary>
		/// Only VMAX, ClariionVNX, Networker, Netbackup and TSM allow going back; every other type
		/// returns false.
		/// </summary>
		private bool CanGoBack(CollectionType type)
		{
			switch (type)
			{
				case CollectionType.VMAX:
				case CollectionType.ClariionVNX:
				case CollectionType.Networker:
				case CollectionType.Netbackup:
				case CollectionType.TSM:
					return true;

				default:
					return false;
			}
		}
		#endregion
	}
}
