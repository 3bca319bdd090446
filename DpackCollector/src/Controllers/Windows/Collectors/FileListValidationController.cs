/*
 * Provides the step that screens the selected performance files and reports the ones TargetManager
 * rejects. CanBeActive does both the check and the cleanup: it removes each rejected file from the
 * shared folder list in settings. The step is allowed to show only when at least one file was
 * removed.
 */
using System.IO;
using DpackCollector.Utility.Enums;
using DpackCollector.Controllers.Base;
using DpackCollector.Controls.Windows.Collectors;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Services.Windows.Collectors;
using DotNetPLog;

namespace DpackCollector.Controllers.Windows.Collectors
{
    public class FileListValidationController : LinkedListBaseController<_FileListValidationControl, FileListValidationService>
    {
        public FileListValidationController() : base(new _FileListValidationControl())
        {
            _service = new FileListValidationService(this);
            _panel = new _FileListValidationControl { DataContext = _service.GetViewModel() };
            var viewModel = (FileListValidationViewModel)_panel.DataContext;
            var textblock = _panel.txbParagraphOne;
            _panel.AddHyperlinkText(ref textblock, viewModel.ParagraphOne);
        }

        public override bool CanBeActive()
        {
            var model = (FileListValidationViewModel)_panel.DataContext;
            var tm = TargetManager.Instance;
            // Cleared on every check so names from an earlier call do not pile up.
            model.InvalidFileList.Clear();

            if (AppRunner.Settings.FolderList == null)
                return false;

            if (AppRunner.Settings.FolderList.Count <= 0)
                return false;

            if (AppRunner.Settings.FolderList[0].FilesInFolderDirectory == null)
                return false;

            if (AppRunner.Settings.FolderList[0].FilesInFolderDirectory.Count <= 0)
                return false;

            // The total is taken before any removal and counts the first folder only; it feeds the
            // summary message.
            var oldFilesCount = AppRunner.Settings.FolderList[0].FilesInFolderDirectory.Count;

            foreach (var item in AppRunner.Settings.FolderList)
            {
                for(var i=0; i<item.FilesInFolderDirectory.Count; i++)
                {
                    if (tm.IsNarFileValid(item.FilesInFolderDirectory[i].FilePath)) continue;
                    model.InvalidFileList.Add(Path.GetFileName(item.FilesInFolderDirectory[i].FilePath));
                    // Removing shifts the next file into index i, so i is stepped back to test
                    // that file. Example: with files A, B and C where B is rejected, B is removed
                    // at i=1, i drops to 0 and returns to 1, and C is then checked.
                    item.FilesInFolderDirectory.RemoveAt(i);
                    i--;
                }
            }
            // With nothing rejected, the step is skipped. Example: with 5 files in the first
            // folder and 2 rejected, the message is formatted with 2 and 5.
            if (model.InvalidFileList.Count <= 0)
                return false;
            model.ValidFileCountFormatted = string.Format(Strings.GetString(Strings.StringIndex.FileListValidation_InvalidFilesDisplay), model.InvalidFileList.Count, oldFilesCount);

            return true;
        }
    }
}
