/*
 * Mutable bag of run-wide settings and the controllers of the current collector run.
 */
namespace DpackCollector.Utility.Classes
{
    using DpackCollector.Controllers.Base;
    using DpackCollector.Controllers.Collectors;
    using DpackCollector.Controllers.Windows.Collectors;
    using DpackCollector.Models.ViewModels.Collectors;
    using DpackCollector.Utility.Enums;
    using System;
    using System.Collections.ObjectModel;

    public class CollectorSettings
    {
        /// <summary>
        /// SuccessWindowService compares this with UploadNow to pick its message.
        /// </summary>
        public CollectorRunOutputOptions OutputOption { get; set; }
        public CollectionType CurrentCollectionType { get; set; }
        public CollectorMode CollectorMode { get; set; }
        public IAssetTypeController CurrentAssetType { get; set; }
        public string ProjectName { get; set; }
        public string SIOKITName { get; set; }
        public bool BackingUp { get; set; }
        public ObservableCollection<FileAttribs> FileList { get; set; }
        public ObservableCollection<FolderAttribs> FolderList { get; set; }
        public CollectorProcessController CurrentProcess { get; set; }
        public CollectorRunProgressController CollectorRunProgressController { get; set; }
        public CollectorRunProgressController CollectorRunProgressControllerUpload { get; set; }
        public SuccessController SuccessControllerUpload { get; set; }
        public bool SavedConfigDetected { get; set; }
        /// <summary>
        /// Added to AppRunner.StartTime to get the projected end time shown on the success window.
        /// </summary>
        public TimeSpan Duration { get; set; }
        public bool WithPerformanceCollection { get; set; }
        public bool IsLegacy { get; set; }
    }
}
