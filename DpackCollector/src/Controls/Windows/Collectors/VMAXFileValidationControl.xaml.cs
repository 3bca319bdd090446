/*
 * Builds and maintains the file-selection list for a VMAX telemetry wizard page. When the page
 * becomes visible with no existing results, it validates each file in the first selected folder
 * and groups valid files by the ID that TargetManager reports. It collects failed files into a
 * group that cannot be selected, and pre-selects the eligible files of the first group. The
 * radio-button handlers then re-run the selection rules, sharing _select, the file type being
 * matched, with the scan. All reads and writes go through the VMAXFileValidationViewModel expected
 * in DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DpackCollector.Controls.Base;
using DpackCollector.Models.ViewModels.Collectors;
using System.IO;
using DpackCollector.Models.ViewModels;
using System.Collections.Generic;
using System.Linq;
using DpackCollector.Models.ViewModels.Entities;

namespace DpackCollector.Controls.Windows.Collectors
{
    public partial class _VMAXFileValidationControl : WizardPanelControl
    {
        /// <summary>
        /// File type the selection rules match against: set to ttp (legacy) or dcf on each scan,
        /// and switched between ttp and btp by the legacy radio buttons.
        /// </summary>
        private VMAXFileTypes _select;

        public _VMAXFileValidationControl()
        {
            InitializeComponent();
            // The scan is driven by visibility rather than construction, so it runs each time the
            // page is shown, after earlier pages have filled AppRunner.Settings.
            IsVisibleChanged += VisibilityUpdate;
        }

        private void VisibilityUpdate(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the change to Visible runs the rest, so Back, which clears the results and
            // collapses the page, leaves them empty for a fresh scan of the files chosen next.
            if (((_VMAXFileValidationControl)sender).Visibility != Visibility.Visible) 
                return;

            var mgr = TargetManager.Instance;
            

            // Nothing happens without a chosen file; the loop below also reads FolderList[0], so a
            // folder entry must exist too or the indexing throws.
            if (AppRunner.Settings.FileList.Count > 0)
            {
                var vm = (VMAXFileValidationViewModel)this.DataContext;
                vm.IsLegacy = AppRunner.Settings.IsLegacy;
                // An existing result list is left as is, so showing the page again keeps the
                // user's group and file selections instead of rescanning.
                if (vm.FileResults.Count == 0)
                {
                    // This first chosen file's path is what the database lookup below checks
                    // against, for every scanned file.
                    var file = AppRunner.Settings.FileList[0].FilePath;
                    mgr.IsSymapiDbSupported(file);

                    var results = vm.FileResults;
                    // Failed files gather here, and the group is appended only at the end, so it
                    // can never be results[0] and is never pre-selected.
                    var invalid = new VMAXFileValidationResultViewModel
                    {
                        Id = "INVALID FILES",
                        Files = new List<VMAXFileValidationFileResult>(),
                        CanSelect = false
                    };

                    // Default type for pre-selection: legacy scans favour ttp files, others dcf
                    // files.
                    _select = (AppRunner.Settings.IsLegacy) ? VMAXFileTypes.ttp : VMAXFileTypes.dcf;
                    foreach (var fileEntry in AppRunner.Settings.FolderList[0].FilesInFolderDirectory)
                    {
                        var symId = "";
                        // IsVmaxTelemetryFileValid fills symId through out, and valid files are
                        // grouped by that ID. Files that fail go into the INVALID FILES group,
                        // which cannot be selected.
                        if (mgr.IsVmaxTelemetryFileValid(fileEntry.FilePath, out symId))
                        {
                            // A new group is added to results only after it gets its first file,
                            // so groups appear in the order their first file was scanned.
                            var result = results.Where(w => w.Id == symId).FirstOrDefault();
                            bool isResultNew = false;
                            if (result == null)
                            {
                                result = new VMAXFileValidationResultViewModel
                                {
                                    Id = symId,
                                    CanSelect = true
                                };
                                isResultNew = true;

                                result.Files = new List<VMAXFileValidationFileResult>();
                            }

                            VMAXFileValidationFileResult fr = new VMAXFileValidationFileResult();
                            {
                                fr.FilePath = fileEntry.FilePath;
                                fr.FileName = Path.GetFileName(fileEntry.FilePath);
                                // The ID's presence in the database is looked up once per file,
                                // not once per group.
                                fr.InSolutionsDb = mgr.IsSymIdInDb(symId, file);
                                // FileType comes from the name suffix; in legacy mode, for
                                // example, "x.ttp.gz" becomes ttp and "x.btp" becomes btp, while a
                                // name matching no suffix keeps whatever FileType the constructor
                                // gives it.
                                if(AppRunner.Settings.IsLegacy)
                                {
                                    if (fr.FileName.EndsWith(".ttp") || fr.FileName.EndsWith(".ttp.gz"))
                                        fr.FileType = VMAXFileTypes.ttp;
                                    else if (fr.FileName.EndsWith(".btp") || fr.FileName.EndsWith(".btp.gz"))
                                        fr.FileType = VMAXFileTypes.btp;
                                }
                                else
                                {
                                    // Outside legacy mode only names ending in ".dcf.gz" are typed
                                    // dcf; a name ending in plain ".dcf" is not matched.
                                    if (fr.FileName.EndsWith(".dcf.gz"))
                                        fr.FileType = VMAXFileTypes.dcf;
                                }
                            }
                            result.Files.Add(fr);
                            if (isResultNew) results.Add(result);
                        }
                        else
                        {
                            invalid.Files.Add(new VMAXFileValidationFileResult
                            {
                                FilePath = fileEntry.FilePath,
                                FileName = Path.GetFileName(fileEntry.FilePath),
                                InSolutionsDb = false
                            });
                        }
                    }

                    // Only the first group is marked selected, and only its files are
                    // pre-selected; other groups keep the state they were created with.
                    if (results.Count > 0)
                    {
                        var first = results[0];
                        first.IsSelected = true;
                        foreach (var result in first.Files)
                        {
                            // Applies the same rules as UpdateSelected and UpdateSelectedVMAX3,
                            // chosen here by whether _select shares a bit with VMAX1_2 rather than
                            // by IsLegacy; with _select at ttp, a btp file found in the database
                            // stays unselected.
                            if((_select & VMAXFileTypes.VMAX1_2) != 0)
                                result.IsSelected = result.InSolutionsDb && ((_select == VMAXFileTypes.ttp && result.FileType == VMAXFileTypes.ttp) || (_select == VMAXFileTypes.btp && result.FileType == VMAXFileTypes.btp));
                            else
                                result.IsSelected = result.InSolutionsDb && result.FileType == VMAXFileTypes.dcf;
                        }
                    }

                    if (invalid.Files.Count > 0)
                        results.Add(invalid);
                }
            }
        }

        /// <summary>
        /// Re-applies the file rules after a group choice, using the current _select in legacy
        /// mode.
        /// </summary>
        private void RadioButton_Selected(object sender, RoutedEventArgs e)
        {
            if (AppRunner.Settings.IsLegacy)
                UpdateSelected();
            else
                UpdateSelectedVMAX3();
        }

        /// <summary>
        /// In legacy mode this switches matching to ttp files; otherwise the type choice changes
        /// nothing and only the dcf rule is re-applied.
        /// </summary>
        private void RadioButton_TypeOneSelected(object sender, RoutedEventArgs e)
        {
            if(AppRunner.Settings.IsLegacy)
            {
                _select = VMAXFileTypes.ttp;
                UpdateSelected();
            }
            else
            {
                UpdateSelectedVMAX3();
            }
        }

        /// <summary>
        /// Counterpart of the ttp handler for btp files.
        /// </summary>
        private void RadioButton_TypeTwoSelected(object sender, RoutedEventArgs e)
        {
            if (AppRunner.Settings.IsLegacy)
            {
                _select = VMAXFileTypes.btp;
                UpdateSelected();
            }
            else
            {
                UpdateSelectedVMAX3();
            }
        }

        /// <summary>
        /// In each selected group a file is selected only if it is in the solutions database and
        /// typed dcf; every file in an unselected group is cleared. Does nothing without a
        /// DataContext or result list.
        /// </summary>
        private void UpdateSelectedVMAX3()
        {
            if (this.DataContext != null)
            {
                var model = (VMAXFileValidationViewModel)this.DataContext;
                if (model.FileResults != null)
                {
                    foreach (var result in model.FileResults)
                    {
                        if (result.IsSelected)
                        {
                            foreach (var file in result.Files)
                            {
                                file.IsSelected = file.InSolutionsDb && file.FileType == VMAXFileTypes.dcf;
                            }
                        }
                        else
                        {
                            foreach (var file in result.Files)
                                file.IsSelected = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Legacy counterpart: in selected groups a file is selected only when it is in the
        /// solutions database and its type equals _select (ttp or btp); files in other groups are
        /// cleared.
        /// </summary>
        private void UpdateSelected()
        {
            if (this.DataContext != null)
            {
                var model = (VMAXFileValidationViewModel)this.DataContext;
                if (model.FileResults != null)
                {
                    foreach (var result in model.FileResults)
                    {
                        if (result.IsSelected)
                        {
                            foreach (var file in result.Files)
                            {
                                file.IsSelected = file.InSolutionsDb && ((_select == VMAXFileTypes.ttp && file.FileType == VMAXFileTypes.ttp) || (_select == VMAXFileTypes.btp && file.FileType == VMAXFileTypes.btp));
                            }
                        }
                        else
                        {
                            foreach (var file in result.Files)
                                file.IsSelected = false;
                        }
                    }
                }
            }
        }
    }
}
