/*
 * Modal for choosing a file type. GetFileType pushes the window onto the app stack and shows it as
 * a blocking dialog. Once the dialog closes, it returns the service's nullable answer.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controls.Modals.VMAXFileTypeModals;
using DpackCollector.Services.Modals.VMAXFileTypeServices;

namespace DpackCollector.Controllers.Modals.VMAXFileTypeControllers
{
    public class VMAXFileTypeController : BaseModalController<VMAXFileTypeModal, VMAXFileTypeService>
    {
        public VMAXFileTypeController()
        {
            _service = new VMAXFileTypeService(this, _modal);

            _modal = new VMAXFileTypeModal { DataContext = _service.GetViewModel() };
        }

        public bool? GetFileType()
        {
            AppRunner.AddWindowToStack(_modal);

            _modal.ShowDialog();
            return _service.GetFileType();
        }

        /// <summary>
        /// OpenModal and CloseModal override the base with the same null check and stack handling.
        /// ShowDialogModal and HideModal are inherited unchanged.
        /// </summary>
        public override void OpenModal()
        {
            if (_modal == null)
            {
                return;
            }

            AppRunner.AddWindowToStack(_modal);

            _modal.Show();
        }

        public override void CloseModal()
        {
            if (_modal == null)
            {
                return;
            }

            AppRunner.RemoveWindowFromStack(_modal);

            _modal.Close();
        }
    }
}
