/*
 * Static wrappers around the Windows Forms file and folder dialogs, plus the date-range modal used
 * by the collector. OpenFileDialog takes its starting folder from the last entry in
 * AppRunner.Settings.FolderList and builds its filter string from a list of extensions. The folder
 * dialogs return the chosen path. The remaining methods hand off to TargetManager and
 * DateRangeController.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DpackCollector.Controllers.Modals.DateRangeSelection;
using DpackCollector.Helper;
using DpackCollector.Properties;

namespace DpackCollector.Utility.Helper
{
    public sealed class UtilityHelper : HelperBase
    {
        public static string[] OpenFileDialog()
        {
            // Multi-select with no filter, so files of any type are shown.
            return OpenFileDialog(true, null);
        }

        /// <summary>
        ///     Creates a new dialog window to search through the file system.
        /// </summary>
        /// <param name="allowMultiFile">Bool to allow multiple files to be selected</param>
        /// <param name="prefix">Name</param>
        /// <param name="allowedFileTypes">Array of allowed file types</param>
        /// <returns> returns the file names in an array if files are selected and returns an empty array when cancelled</returns>
        public static string[] OpenFileDialog(bool allowMultiFile,
            List<string> allowedFileTypes, string prefix = "*")
        {
            var dialog = new OpenFileDialog();
            dialog.Multiselect = allowMultiFile;
            try
            {
                // The last entry in FolderList is used as the starting folder. Lookup errors are
                // logged with their stack trace, and the dialog then opens at its default
                // location.
                if (AppRunner.Settings.FolderList != null && AppRunner.Settings.FolderList.Count > 0)
                {
                    var path = AppRunner.Settings.FolderList[AppRunner.Settings.FolderList.Count - 1].FolderPath;
                    dialog.InitialDirectory = path;
                }
            }
            catch (Exception ex)
            {
                TargetManager.LogInfo(ex.StackTrace);
            }

            if (allowedFileTypes != null && allowedFileTypes.Count > 0)
            {
                var localFilter = "";
                var globalFilter = "";
                foreach (var eachAllowedType in allowedFileTypes)
                {
                    // A combined "All Allowed" entry is built only when there is more than one
                    // extension.
                    if (allowedFileTypes.Count > 1)
                    {
                        globalFilter += string.Format("{0}.{1};", prefix, eachAllowedType);
                    }
                    // Example with allowedFileTypes csv and txt and prefix '*': globalFilter
                    // becomes '*.csv;*.txt;' and localFilter becomes 'csv files (*.csv)|*.csv|txt
                    // files (*.txt)|*.txt|'. After trimming, the filter is 'All Allowed
                    // (*.csv;*.txt)|*.csv;*.txt|csv files (*.csv)|*.csv|txt files (*.txt)|*.txt'.
                    localFilter += string.Format("{0} files ({1}.{0})|{1}.{0}|", eachAllowedType, prefix);
                }
                if (!string.IsNullOrEmpty(globalFilter))
                {
                    // Drops the trailing ';' before wrapping the list in a description|pattern
                    // pair. That pair keeps its own trailing '|' so it joins onto the per-type
                    // entries.
                    globalFilter = globalFilter.Substring(0, globalFilter.Length - 1);
                    globalFilter = string.Format("All Allowed ({0})|{0}|", globalFilter);
                }
                if (!string.IsNullOrEmpty(localFilter))
                {
                    // The last '|' is removed because a Filter string must not end with a
                    // separator.
                    localFilter = localFilter.Substring(0, localFilter.Length - 1);
                }
                var filter = globalFilter + localFilter;
                if (!string.IsNullOrEmpty(filter))
                {
                    dialog.Filter = filter;
                }
            }


            // The dialog result is not checked; FileNames is empty when nothing was picked.
            dialog.ShowDialog();

            return dialog.FileNames;
        }

        /// <summary>
        ///     Opens a new dialog prompt that allows the user to search the file system
        /// </summary>
        /// <param name="path">default</param>
        /// <returns>The path of the directory selected</returns>
        public static string OpenFolderDialog(string path = "")
        {

            var dialog = new FolderBrowserDialog();
            // A null or empty path falls back to the PreviousFolder setting.
            if (string.IsNullOrEmpty(path)) {
                path = DpackCollector.Properties.Settings.Default.PreviousFolder;
            }
            dialog.SelectedPath = path;
            var result = dialog.ShowDialog();
            var directoryPath = "";
            // Any result other than OK returns an empty string.
            if (result == DialogResult.OK)
            {
                directoryPath = dialog.SelectedPath;
            }
            return directoryPath;
        }

        public static string OpenFolderDialog(string title, string body)
        {
            var dialog = new FolderBrowserDialog();
            dialog.ShowDialog();
            // Returns SelectedPath whichever way the dialog was closed.
            return dialog.SelectedPath;
        }

        public static void CleanManifest()
        {
            TargetManager.CleanManifest();
        }

        public static bool SetDateTimeRange(DateTime begin, TimeSpan duration)
        {
            
            var dateRangeController = new DateRangeController(begin, duration);
            dateRangeController.ShowDialogModal();

            // True means the date-range dialog reports it was cancelled, not that a range was set.
            return dateRangeController.IsCancelled();
        }
    }
}
