/*
 * Drives the final success screen: LoadViewModel binds a view model chosen by the output option,
 * and SetStepActive fills in the file location right before the step is activated. LoadViewModel
 * has to run before activation, since SetStepActive reads the bound model.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controls.Windows.Collectors;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Services.Collectors.Shared;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Windows.Collectors
{
    public class SuccessController : LinkedListBaseController<_SuccessControl, SuccessService>
    {
        public SuccessController() : base(new _SuccessControl())
        {
            _service = new SuccessService(this);
        }

        public void LoadViewModel(CollectorRunOutputOptions output)
        {
            if (output == CollectorRunOutputOptions.UploadKit || output == CollectorRunOutputOptions.UploadNow)
            {
                _panel.DataContext = _service.GetUploadNowViewModel(output);
                // The cast expects the upload view model to be a SuccessViewModel; the first
                // paragraph is then rebuilt with hyperlink text, and the control field is passed
                // by reference so the helper may replace it.
                var model = (SuccessViewModel) _panel.DataContext;
               _panel.AddHyperlinkText(ref _panel.txbParagraphOne, model.ParagraphOneText);
                return;
            }
            if (output == CollectorRunOutputOptions.CreatePackage)
            {
                _panel.DataContext = _service.GetPackageViewModel();
                return;
            }

            if (output == CollectorRunOutputOptions.Backup)
            {
                // Any option other than these three leaves the current data context unchanged.
                _panel.DataContext = _service.GetBackupViewModel();
            }
        }

        /// <summary>
        /// The package and backup screens are built before their file is written, so the file
        /// location they open is taken when they are shown.
        /// </summary>
        public override void SetStepActive()
        {
            var model = (SuccessViewModel) _panel.DataContext;
            if (model.RunType == CollectorRunOutputOptions.CreatePackage || model.RunType == CollectorRunOutputOptions.Backup)
            {
                // Both the package and the backup screens show the kit name taken from settings at
                // this moment.
                model.FilePath = AppRunner.Settings.SIOKITName;
            }
            // The path is set before the base activation, so the screen has the current name when
            // it becomes active.
            base.SetStepActive();
        }
    }
}
