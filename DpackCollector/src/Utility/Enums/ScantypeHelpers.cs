/*
 * Helpers over the collector's enums: cancellable connection states, per-connection-type rules,
 * collection types and categories, and main menu tab indices. Classes marked with
 * AssetTypeAttribute or AssetCategoryAttribute are found by reflection and kept in two lazily
 * built registries keyed by enum value. CollectionTypeHelper takes each category's ordered list of
 * types from the category registry, and the display mode and enable rules from the type registry,
 * to build the scan-type items shown on screen, each with a command that starts collection for its
 * type. RequestedScans must be set before anything that checks requested scans.
 */
using DotNetPLog;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Entities;
using DpackCollector.Utility.Attributes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using StringIndex = DotNetPLog.Strings.StringIndex;

namespace DpackCollector.Utility.Enums
{
    public static class ConnectionStatusTypeHelper
    {
        public static ConnectionStatusType[] GetCancellableStatusTypes()
        {
            // default(ConnectionStatusType) is the member whose value is zero, whichever one that
            // is.
            return new ConnectionStatusType[] { default(ConnectionStatusType), ConnectionStatusType.IN_PROGRESS };
        }
    }

    public sealed class ConnectionTypeHelper : EnumHelper<ConnectionTypeHelper, ConnectionType>
    {
        private ConnectionTypeHelper() : base("Connection Type") { }

        public bool IsMultiTarget(ConnectionType value)
        {
            switch (value)
            {
                case ConnectionType.ACTIVE_DIRECTORY:
                case ConnectionType.ACTIVE_DIRECTORY_RETRY:
                    return true;
                case ConnectionType.CONFIG:
                    return true;
                case ConnectionType.IMPORT_SERVER_LIST:
                    return true;
                case ConnectionType.AUTOMATE:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// AUTOMATE counts as multi-target above but falls to the default here, so its errors
        /// cannot be ignored.
        /// </summary>
        public bool CanIgnoreErrors(ConnectionType value)
        {
            switch (value)
            {
                case ConnectionType.ACTIVE_DIRECTORY:
                case ConnectionType.ACTIVE_DIRECTORY_RETRY:
                    return true;
                case ConnectionType.CONFIG:
                    return false;
                case ConnectionType.IMPORT_SERVER_LIST:
                    return true;
                default:
                    return false;
            }
        }
    }

    public sealed class ProgressStatusHelper : EnumHelper<ProgressStatusHelper, ProgressStatus>
    {
        ProgressStatusHelper() : base("Progress Status") { }
    }

    public sealed class CollectionTypeHelper : EnumHelper<CollectionTypeHelper, CollectionType>
    {
        /// <summary>
        /// The reflection scan runs once, on the first read of Value; each AssetType may appear on
        /// only one class, because Dictionary.Add throws on a repeated key.
        /// </summary>
        public static readonly Lazy<Dictionary<CollectionType, AssetTypeValues>> AssetTypeControllers = new Lazy< Dictionary<CollectionType, AssetTypeValues>>(() => GetAssetTypeControllers());
        private static Dictionary<CollectionType, AssetTypeValues> GetAssetTypeControllers()
        {
            // Only attributes declared directly on a type count, since inherited ones are excluded
            // by the false argument.
            IEnumerable<Type> controllerTypes = Assembly.GetExecutingAssembly().GetTypes()
                .Where(w => w.GetCustomAttribute(typeof(AssetTypeAttribute), false) != null)
                .Select(s => s);

            Dictionary<CollectionType, AssetTypeValues> assetDictionaryValues = new Dictionary<CollectionType, AssetTypeValues>();

            foreach (Type type in controllerTypes)
            {
                AssetTypeAttribute attribute = (AssetTypeAttribute)type.GetCustomAttribute(typeof(AssetTypeAttribute), false);
                assetDictionaryValues.Add(attribute.AssetType, new AssetTypeValues() { AssetTypeType = type, AssetTypeAttribute = attribute });
            }

            return assetDictionaryValues;
        }

        private CollectionTypeHelper() : base("Asset Type") { }

        /// <summary>
        /// Null until assigned, so IsRequested and CollectionCategoryHelper.IsRequested throw
        /// NullReferenceException if called first.
        /// </summary>
        public List<CollectionType> RequestedScans { get; set; }

        public string MapEnumToDisplayString(CollectionType value)
        {
            switch (value)
            {
                case CollectionType.ClariionVNX:
                    return "VNX";
                default:
                    return value.ToString();
            }
        }

        public bool HasLivestreamCapabilities(CollectionType value)
        {
            switch(value)
            {
                case CollectionType.OpticalPrime:
                    return true;
                default:
                    return false;
            }
        }

        public bool IsRequested(CollectionType value)
        {
            return RequestedScans.Contains(value);
        }

        public bool IsEnabled(CollectionType value)
        {
            // With no registered controller that both matches and can be disabled, FirstOrDefault
            // gives a pair whose Value is null and the type counts as enabled; otherwise it is
            // enabled only when listed in AppRunner.EnableCollectionType.
            var assetValue = AssetTypeControllers.Value.Where(w => w.Value.AssetTypeAttribute.AssetType == value && (w.Value.AssetTypeAttribute.CanBeDisabled)).FirstOrDefault();
            if(assetValue.Value == null || AppRunner.EnableCollectionType.Contains(assetValue.Key))
            {
                return true;
            }

            return false;
        }

        // ------------------------ Convenience access methods ------------------------
        public List<CollectionType> StorageScans()
        {
            return GetAssetTypeList(CollectionCategory.Storage);
        }

        public List<CollectionType> DataProtectionScans()
        {
            return GetAssetTypeList(CollectionCategory.DataProtection);
        }

        // ------------------------  Return ordered enum list  -------------------
        public List<CollectionType> GetAssetTypeList(CollectionCategory category)
        {
            // Returns the list held by the category's attribute, so every call hands back the same
            // instance; a category with no registered class gives null.
            return CollectionCategoryHelper.AssetCategoryControllers.Value.Where(w => w.Key == category).Select(s => s.Value.AssetCategoryAttribute.AssetTypeOrder).FirstOrDefault();
        }
               
        public ObservableCollection<ScanTypeDisplay> BuildScanTypesForDisplay(List<CollectionType> values)
        {
            ObservableCollection<ScanTypeDisplay> scanTypesToDisplay = new ObservableCollection<ScanTypeDisplay>();

            foreach(CollectionType collectionType in values)
            {
                ScanTypeDisplay display = new ScanTypeDisplay();
                StringIndex nameIndex;
                // The resource key is built from the enum name and parsed ignoring case; for
                // example, ClariionVNX looks up ScanType_ClariionVNX, and a missing key shows "NOT
                // FOUND".
                string cleanIndex = "ScanType_" + collectionType.ToString();
                if(Enum.TryParse(cleanIndex, true, out nameIndex))
                {
                    display.Name = CheckForPreviewNameForScanTypeName(collectionType, nameIndex);
                } else
                {
                    display.Name = "NOT FOUND";
                }
                
                display.RequestedText = Strings.GetString(StringIndex.ScanTab_Requested);
                display.IsEnabled = IsEnabled(collectionType);
                display.IsRequested = IsRequested(collectionType);

                // The foreach variable is a fresh variable on each pass, so each command starts
                // collection for its own type rather than the last one.
                Action<object> toExecute = x =>
                {
                    AppRunner.ProceedToCollectionProcess(collectionType);
                };

                display.StartScanTypeProcess = new RelayCommand(toExecute);

                scanTypesToDisplay.Add(display);
            }

            return scanTypesToDisplay;
        }

        /// <summary>
        /// Types without a support page give an empty string.
        /// </summary>
        public string GetSupportSite(CollectionType value)
        {
            switch(value)
            {
                case CollectionType.ClariionVNX:
                    return "https://support.collector.example/hc/en-us/categories/115002378028-CLARiiON-VNX";
                case CollectionType.VMAX:
                    return "https://support.collector.example/hc/en-us/categories/115002394927-VMAX";
                case CollectionType.NetApp:
                    return "https://support.collector.example/hc/en-us/categories/360000484853";
                case CollectionType.Netbackup:
                    return "https://support.collector.example/hc/en-us/categories/115002394967-NetBackup";
                case CollectionType.Networker:
                    return "https://support.collector.example/hc/en-us/categories/115001924267-Collector-Instructions";
                case CollectionType.TSM:
                    return "https://support.collector.example/hc/en-us/categories/360000588933-TSM";
                case CollectionType.Veeam:
                    return "https://support.collector.example/hc/en-us/categories/360000586894-Veeam";
                default:
                    return "";
            }
        }

        
        /// <summary>
        /// Unlike the display names built above, this name never carries a preview suffix.
        /// </summary>
        public string GetName(CollectionType value)
        {
            string name = "NOT FOUND";
            StringIndex nameIndex;
            if (Enum.TryParse($"ScanType_{value}", true, out nameIndex))
            {
                name = Strings.GetString(nameIndex);
            }
            return name;
        }

        private bool InPreview(CollectionType value)
        {
            return IsAssetInMode(value, AssetTypeDisplayMode.Preview);
        }

        private bool InLimitedPreview(CollectionType value)
        {
            return IsAssetInMode(value, AssetTypeDisplayMode.LimitedPreview);
        }

        private bool IsAssetInMode(CollectionType type, AssetTypeDisplayMode mode)
        {
            // True when any registered controller for the type has the given display mode.
            return CollectionTypeHelper.AssetTypeControllers.Value.Where(w => w.Value.AssetTypeAttribute.AssetType == type && w.Value.AssetTypeAttribute.DisplayMode == mode).Select(s => s.Key).Count() > 0;
        }

        //So here is the thing, instead of having the enum name for scantypes be controlled by resources (strings.cs),
        //why not just have the enum type be the description, we need to transform those enum descriptions into string localization anyway
        //so now are left with doing some gymnastics come back with the beautiful names.
        private string CheckForPreviewNameForScanTypeName(CollectionType value, StringIndex nameIndex)
        {
            // Preview is checked before LimitedPreview, so a type is never labelled with both; the
            // label reads as the localized name followed by the localized mode in brackets.
            if(InPreview(value))
            {
                return $"{Strings.GetString(nameIndex)} ({Strings.GetString(StringIndex.GenericText_Preview)})";
            } else if (InLimitedPreview(value))
            {
                return $"{Strings.GetString(nameIndex)} ({Strings.GetString(StringIndex.GenericText_LimitedPreview)})";
            } else
            {
                return Strings.GetString(nameIndex);
            }
        }
    }

    public sealed class CollectionCategoryHelper : EnumHelper<CollectionCategoryHelper, CollectionCategory>
    {
        /// <summary>
        /// Built the same way as the type registry, once on first use; two classes naming the same
        /// category would make Add throw.
        /// </summary>
        public static readonly Lazy<Dictionary<CollectionCategory, AssetCategoryValues>> AssetCategoryControllers = new Lazy<Dictionary<CollectionCategory, AssetCategoryValues>>(() => GetAssetTypeControllers());
        private static Dictionary<CollectionCategory, AssetCategoryValues> GetAssetTypeControllers()
        {
            IEnumerable<Type> controllerTypes = Assembly.GetExecutingAssembly().GetTypes()
                .Where(w => w.GetCustomAttribute(typeof(AssetCategoryAttribute), false) != null)
                .Select(s => s);

            Dictionary<CollectionCategory, AssetCategoryValues> assetCategoryDictionaryValues = new Dictionary<CollectionCategory, AssetCategoryValues>();

            foreach (Type type in controllerTypes)
            {
                AssetCategoryAttribute attribute = (AssetCategoryAttribute)type.GetCustomAttribute(typeof(AssetCategoryAttribute), false);
                assetCategoryDictionaryValues.Add(attribute.AssetCategory, new AssetCategoryValues() { AssetCategoryType = type, AssetCategoryAttribute = attribute });
            }

            return assetCategoryDictionaryValues;
        }

        /// <summary>
        /// Both default to false, so the Storage and DataProtection categories report disabled
        /// until these are set.
        /// </summary>
        public bool EnableStorage { get; set; }
        public bool EnableDps { get; set; }

        private CollectionCategoryHelper() : base("Collection Category") { }

        private CollectionTypeHelper CollectionTypeInstance => CollectionTypeHelper.Instance;
        /// <summary>
        /// Tab order is ServerAndVirt 0, File 1, Storage 2, DataProtection 3, matching
        /// CategoryList; None and unknown values fall back to tab 0.
        /// </summary>
        public int MapEnumToTab(CollectionCategory value)
        {
            switch (value)
            {
                case CollectionCategory.ServerAndVirt:
                    return 0;
                case CollectionCategory.Storage:
                    return 2;
                case CollectionCategory.DataProtection:
                    return 3;
                case CollectionCategory.File:
                    return 1;
                case CollectionCategory.None:
                default:
                    return 0;
            }
        }

        public bool IsEnabled(CollectionCategory value)
        {
            switch(value)
            {
                case CollectionCategory.Storage:
                    return EnableStorage;
                case CollectionCategory.DataProtection:
                    return EnableDps;
                case CollectionCategory.ServerAndVirt:
                case CollectionCategory.File:    
                default:
                    return true;
            }
        }

        public CollectionCategory ParseScanTypeToCategory(CollectionType value)
        {
            // A type with no registered controller gives default(CollectionCategory), the member
            // whose value is zero.
            return CollectionTypeHelper.AssetTypeControllers.Value.Where(w => w.Value.AssetTypeAttribute.AssetType == value).Select(s => s.Value.AssetTypeAttribute.CategoryType).FirstOrDefault();
        }

        public bool IsRequested(CollectionCategory value)
        {
            // A category counts as requested when any type in its ordered list is in
            // RequestedScans; a category with no registered class passes null to Where, which
            // throws ArgumentNullException.
            int requestCount = CollectionTypeInstance.GetAssetTypeList(value).Where(w => CollectionTypeInstance.RequestedScans.Contains(w)).Count();
            return requestCount > 0;
        }

        public List<CollectionCategory> CategoryList()
        {
            // Built fresh on each call, in the same order as the tab indices from MapEnumToTab.
            return new List<CollectionCategory>()
            {
                CollectionCategory.ServerAndVirt,
                CollectionCategory.File,
                CollectionCategory.Storage,
                CollectionCategory.DataProtection
            };
        }
    }

    // ------------------------ Asset Category Enum Helper stuff for powering the dpack tabs ------------------------

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class AssetCategoryAttribute : Attribute
    {
        /// <summary>
        /// ToList copies the attribute argument into a List in its given order, which later sets
        /// the order of scan types on the tab.
        /// </summary>
        public AssetCategoryAttribute(CollectionCategory assetCategory, CollectionType[] assetTypeOrder)
        {
            AssetCategory = assetCategory;
            AssetTypeOrder = assetTypeOrder.ToList();
        }
        public CollectionCategory AssetCategory { get; private set; }
        public List<CollectionType> AssetTypeOrder { get; private set; }
    }

    /// <summary>
    /// These empty classes exist only to carry category attributes for the reflection scan; each
    /// category's array fixes the order of its scan types on screen.
    /// </summary>
    [AssetCategory(CollectionCategory.ServerAndVirt, new CollectionType[] { CollectionType.OpticalPrime })]
    public sealed class ServerAndVirtAssetCategory
    {
        public ServerAndVirtAssetCategory() { }
    }

    [AssetCategory(CollectionCategory.File, new CollectionType[] { CollectionType.Dossier, CollectionType.Squeeze })]
    public sealed class FileAssetCategory
    {
        public FileAssetCategory() { }
    }

    [AssetCategory(CollectionCategory.Storage, new CollectionType[] { CollectionType.ClariionVNX, CollectionType.VMAX, CollectionType.Unity, CollectionType.XtremIO, CollectionType.NetApp, CollectionType.Isilon })]
    public sealed class StorageAssetCategory
    {
        public StorageAssetCategory() { }
    }

    [AssetCategory(CollectionCategory.DataProtection, new CollectionType[] { CollectionType.Avamar, CollectionType.Netbackup, CollectionType.Networker, CollectionType.Commvault, CollectionType.TSM, CollectionType.Veeam })]
    public sealed class DataProtectedAssetCategory
    {
        public DataProtectedAssetCategory() { }
    }

    /// <summary>
    /// Pairs a category class found by reflection with its attribute.
    /// </summary>
    public sealed class AssetCategoryValues
    {
        public Type AssetCategoryType { get; set; }
        public AssetCategoryAttribute AssetCategoryAttribute { get; set; }
    }

    /// <summary>
    /// Registers Dossier under the File category with display mode None, so its name gets no
    /// preview suffix.
    /// </summary>
    [AssetType(CollectionType.Dossier, CollectionCategory.File, AssetTypeDisplayMode.None, false)]
    public class DossierController {}

    public sealed class MainMenuButtonTabHelper : EnumHelper<MainMenuButtonTabHelper, MainMenuButtonTab>
    {
        private MainMenuButtonTabHelper() : base("Main Menu Buttons") { }

        /// <summary>
        /// None and LaunchWebPortal map to tab 0, the same index as Collection.
        /// </summary>
        public int MapEnumToTab(MainMenuButtonTab value)
        {
            switch (value)
            {
                case MainMenuButtonTab.Collection:
                    return 0;
                case MainMenuButtonTab.UploadSiokit:
                    return 1;
                case MainMenuButtonTab.About:
                    return 2;
                case MainMenuButtonTab.None:
                case MainMenuButtonTab.LaunchWebPortal:
                default:
                    return 0;
            }
        }
    }
}
