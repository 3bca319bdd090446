/*
 * Revalidates the files the user picked each time this wizard panel becomes visible, so the result
 * reflects the current folder selection. The handler works on the shared
 * AppRunner.Settings.FolderList and on the FileValidationViewModel in DataContext. It first clears
 * every found flag. It then removes from each folder every file whose name is in neither the
 * required nor the optional list. Next it marks each listed file found if any remaining file has
 * the same name. Finally it clears IsErrored only when no required file is missing.
 */
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Controls.Base;

namespace DpackCollector.Controls.Windows.Collectors {
    /// <summary>
    /// Interaction logic for FileValidationControl.xaml
    /// </summary>
    public partial class _FileValidation : WizardPanelControl {
        public _FileValidation() {
            InitializeComponent();
            // The handler runs on every visibility change, so validation repeats each time the
            // panel is shown.
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(VisibilityUpdate);
        }
        //This needs to happen here because it only updates the entry before the entry is shown.
        private void VisibilityUpdate(object sender, DependencyPropertyChangedEventArgs e) {
            _FileValidation fv = (_FileValidation)sender;
            // Only Hidden stops here; a change to Visible or Collapsed still runs the full
            // validation.
            if (fv.Visibility == Visibility.Hidden)
                return;
            FileValidationViewModel FVCurrent = (FileValidationViewModel)this.DataContext;
            ObservableCollection<FolderAttribs> folderList = AppRunner.Settings.FolderList;
            // Starts as errored and is cleared only at the end, so any missing required file
            // leaves the panel errored.
            FVCurrent.IsErrored = true;
            // Stale flags are reset so a file dropped from the folders since the last showing is
            // no longer counted as found.
            foreach (FileValidationListViewModel file in FVCurrent.RequiredFilesList.Where(w => w.IsFound == true)) {
                file.IsFound = false;
            }
            foreach (FileValidationListViewModel file in FVCurrent.OptionalFilesList.Where(w => w.IsFound == true)) {
                file.IsFound = false;
            }
            foreach (FolderAttribs fa in folderList) {
                for (int i = 0; i < fa.FilesInFolderDirectory.Count; i++) {
                    Files file = fa.FilesInFolderDirectory[i];
                    string filename = Path.GetFileName(file.FilePath);
                    if (!FVCurrent.OptionalFilesList.Any(wi => wi.FileName == filename) && !FVCurrent.RequiredFilesList.Any(wi => wi.FileName == filename)) {
                        // This edits the shared settings list in place. Stepping i back rechecks
                        // the element that shifted into slot i, so no entry is skipped.
                        fa.FilesInFolderDirectory.RemoveAt(i);
                        i--;
                    }
                }
            }
            // Matching uses exact string equality on the bare file name. For example, with folders
            // A {x.csv} and B {y.csv}, y.csv is found through B. The single-folder branch gives
            // the same result as the general Any.
            foreach (FileValidationListViewModel file in FVCurrent.OptionalFilesList.Where(w => w.IsFound == false)) {
                if (!file.IsFound)
                    file.IsFound = (folderList.Count == 1 ? folderList[0].FilesInFolderDirectory.Any(ai => Path.GetFileName(ai.FilePath) == file.FileName) : folderList.Any(a => a.FilesInFolderDirectory.Any(ai => Path.GetFileName(ai.FilePath) == file.FileName)));
            }
            foreach (FileValidationListViewModel file in FVCurrent.RequiredFilesList.Where(w => w.IsFound == false)) {
                if (!file.IsFound)
                    file.IsFound = (folderList.Count == 1 ? folderList[0].FilesInFolderDirectory.Any(ai => Path.GetFileName(ai.FilePath) == file.FileName) : folderList.Any(a => a.FilesInFolderDirectory.Any(ai => Path.GetFileName(ai.FilePath) == file.FileName)));
            }

            // Cleared only when every required file is found; with an empty required list it is
            // cleared too.
            if (!FVCurrent.RequiredFilesList.Any(a => a.IsFound == false)) {
                FVCurrent.IsErrored = false;
                // The message is set only on success and is not reset when validation fails.
                FVCurrent.ParagraphOne = "You may also upload optional files for more insight.";
            }
        }
    }
}
