/*
 * Builds the collection-process window. The constructor creates the service, then the layout and
 * its view model for the current collection type, then the asset-type controller, which adds its
 * step panels to this layout's grid. At the end of a run, InitializeEndingPhase adds the final
 * steps to the same grid and rewires the chain. When the output is not a package, it also replaces
 * the global progress controller.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controllers.Windows.Collectors;
using DpackCollector.Controls.Windows.Collectors;
using DpackCollector.Services.Collectors;
using DpackCollector.Utility.Attributes;
using DpackCollector.Utility.Enums;
using System;
using System.Linq;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Utility;

namespace DpackCollector.Controllers.Collectors
{
    public class CollectorProcessController
    {
        private CollectorProcessService _collectorProcessService;
        private BaseCollectorLayout _baseCollectorLayout;

        public CollectorProcessController()
        {
            _collectorProcessService = new CollectorProcessService(this);

            _baseCollectorLayout = new BaseCollectorLayout();

            var vm = _collectorProcessService.GetViewModel(AppRunner.Settings.CurrentCollectionType);

            _baseCollectorLayout.DataContext = vm;

            if (!string.IsNullOrEmpty(vm.SupportText))
            {
                _baseCollectorLayout.AddHyperlinkText(ref this._baseCollectorLayout.supportText, vm.SupportText);
            }

            // Runs last, after the layout and its DataContext are set, so the asset-type
            // controller built there finds them in place while its constructor builds steps.
            InitializeCollector();
        }

        public BaseCollectorLayout BaseCollectorLayout
        {
            get
            {
                if (_baseCollectorLayout == null)
                {
                    _baseCollectorLayout = new BaseCollectorLayout();
                }

                return _baseCollectorLayout;
            }
        }

        public void InitializeEndingPhase(ProgressStatus status, CollectorRunOutputOptions output)
        {

            // Package output: the success panel becomes the progress step's only successor.
            // GoNext, with no secondary flag, hides the progress step and shows the success panel.
            if (output == CollectorRunOutputOptions.CreatePackage)
            {
                var successController = new SuccessController();
                successController.LoadViewModel(output);
                _baseCollectorLayout.grdCollectorProcess.Children.Add(successController.Panel);
                AppRunner.EnableNonSelectedTabs();
                AppRunner.Settings.CollectorRunProgressController.SetChainLinks(successController);
                AppRunner.Settings.CollectorRunProgressController.GoNext();
            }
            else
            {
                // Kept before the setting is overwritten below, because this is the panel still on
                // screen and it must be hidden at the end.
                var oldProgressController = AppRunner.Settings.CollectorRunProgressController;

                var backUpController = new BackupCollectionController();
                backUpController.LoadViewModel(status);

                var collectorRunController = new CollectorRunProgressController();
                collectorRunController.LoadViewModel(CollectorRunOutputOptions.CreatePackage);
                AppRunner.Settings.CollectorRunProgressController = collectorRunController;

                var uploadSuccessController = new SuccessController();
                uploadSuccessController.LoadViewModel(CollectorRunOutputOptions.UploadNow);

                var filePathSuccessController = new SuccessController();
                filePathSuccessController.LoadViewModel(CollectorRunOutputOptions.Backup);

                // Resulting chain: backup → new progress step (CreatePackage) → file-path success,
                // with upload success as backup's secondary successor. Which path runs depends on
                // the flag later given to backup's GoNext.
                backUpController.SetChainLinks(collectorRunController, uploadSuccessController);
                collectorRunController.SetChainLinks(filePathSuccessController);

                _baseCollectorLayout.grdCollectorProcess.Children.Add(backUpController.Panel);
                _baseCollectorLayout.grdCollectorProcess.Children.Add(collectorRunController.Panel);
                _baseCollectorLayout.grdCollectorProcess.Children.Add(uploadSuccessController.Panel);
                _baseCollectorLayout.grdCollectorProcess.Children.Add(filePathSuccessController.Panel);

                // Backup is shown with SetStepActive rather than GoNext, so its _caller stays null
                // and it cannot go back to the finished run.
                oldProgressController.SetStepInactive();
                backUpController.SetStepActive();
            }
        }

        public void HideCollectorProcessHeader()
        {
            _collectorProcessService.HideCollectorProcessHeader();
        }

        private void InitializeCollector()
        {
            AssetTypeValues value;

            // Finds the entry for the current collection type. The null check below leaves
            // CurrentAssetType unchanged when the lookup gives no value.
            value = CollectionTypeHelper.AssetTypeControllers.Value
            .Where(w => w.Key == AppRunner.Settings.CurrentCollectionType)
            .FirstOrDefault()
            .Value;

            if (value != null)
            {
                // Activator passes this controller as the sole constructor argument, so the target
                // type needs a constructor that accepts a CollectorProcessController. For an
                // AssetTypeBase subclass, that constructor then builds and links its steps.
                AppRunner.Settings.CurrentAssetType = (IAssetTypeController)Activator.CreateInstance(value.AssetTypeType, this);
            }
        }

    }
}
