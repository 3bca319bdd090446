/*
 * Builds the header view model for a collector process screen from a collection type. The title
 * comes from the type helper, the icon from the category that the type maps to, and the support
 * paragraph from the type's support site when it has one. Both helpers are shared singletons,
 * fetched again on each access. GetViewModel keeps the view model it returns, and
 * HideCollectorProcessHeader changes that kept instance, so GetViewModel must run first.
 */
using System.Windows.Media;
using DotNetPLog;
using static DotNetPLog.Strings;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Controls.Windows;
using DpackCollector.Controls.Windows.Collectors.Shared;
using DpackCollector.Helper;
using DpackCollector.Models.DataModels;
using DpackCollector.Models.ViewModels.Windows;
using DpackCollector.Utility.Enums;
using DpackCollector.Utility.Settings;
using System;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Models.Classes;


namespace DpackCollector.Services.Collectors
{
    public class CollectorProcessService
    {
        private CollectorProcessController _controller { get; set; }
        private CollectorProcessViewModel _viewModel { get; set; }
        private CollectionCategoryHelper CollectionCategoryInstance
        {
            get
            {
                return SingeltonBase<CollectionCategoryHelper>.Instance;
            }
        }
        private CollectionTypeHelper CollectionTypeInstance
        {
            get
            {
                return SingeltonBase<CollectionTypeHelper>.Instance;
            }
        }

        public CollectorProcessService(CollectorProcessController controller)
        {
            this._controller = controller;
        }

        /// <summary>
        /// Builds the header for a collector: name, category icon and an optional support
        /// paragraph.
        /// </summary>
        public CollectorProcessViewModel GetViewModel(CollectionType type)
        {
            string title = this.CollectionTypeInstance.GetName( type);
            // An empty image is the default, so the File category and any unmatched category show
            // no icon.
            ImageSource icon = new System.Windows.Media.Imaging.BitmapImage();
            switch (this.CollectionCategoryInstance.ParseScanTypeToCategory(type))
            {
                case CollectionCategory.ServerAndVirt:
                    // Pack URIs load images built into the DpackCollector assembly as resources,
                    // so these paths must match the resource names in the project.
                    icon = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/DpackCollector;component/Resources/ServerAndVirtIconBlueSmall.png"));
                    break;
                case CollectionCategory.Storage:
                    icon = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/DpackCollector;component/Resources/StorageIconYellowSmall.png"));
                    break;
                case CollectionCategory.DataProtection:
                    icon = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/DpackCollector;component/Resources/DataProtectionIconPinkSmall.png"));
                    break;
                case CollectionCategory.File:
                    break;
            }

            string supportSite = this.CollectionTypeInstance.GetSupportSite(type);
            string supportText = "";
            // The support paragraph is only shown when the type has a support site; otherwise it
            // stays empty.
            if (!string.IsNullOrEmpty(supportSite))
            {
                // The localized format string gets the support site as its first argument and the
                // title as its second.
                supportText = string.Format(Strings.GetString(StringIndex.BaseLayout_SupportLink), supportSite, title);
            }

            CollectorProcessViewModel viewModel = new CollectorProcessViewModel
            {
                TitleText = title,
                TitleIcon = icon,
                ShowHeader = true,
                SupportText = supportText
            };

            // Kept so that HideCollectorProcessHeader changes the same instance the view is bound
            // to; a later GetViewModel call replaces it.
            this._viewModel = viewModel;

            return viewModel;
        }

        public void HideCollectorProcessHeader()
        {
            // Throws a NullReferenceException if GetViewModel has not run yet, because _viewModel
            // is still null.
            this._viewModel.ShowHeader = false;
        }
    }
}
