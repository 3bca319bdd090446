/*
 * Builds the folder selection step. Its view model is chosen by collection type and the legacy
 * flag, and hyperlink text is then attached to one paragraph depending on the type.
 */
using DotNetPLog;
using DpackCollector.Utility.Enums;
using DpackCollector.Controllers.Base;
using DpackCollector.Controls.Windows.Collectors;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Services.Collectors;

namespace DpackCollector.Controllers.Windows.Collectors
{
    public class FolderSelectionController : LinkedListBaseController<_FolderSelection, FolderSelectionService>
    {
        public FolderSelectionController(CollectionType type, bool isLegacy = false) : base(new _FolderSelection())
        {
            _service = new FolderSelectionService(this);
            // isLegacy only reaches the service. VMAX builds one instance with it true and one
            // with it false.
            _panel.DataContext = _service.GetViewModel(type, isLegacy);
            var viewModel = (FolderSelectionViewModel)(_panel.DataContext);
            
            // Each type turns a different paragraph into hyperlink text: paragraph three for
            // ClariionVNX, paragraph one for VMAX, and paragraph two A for Networker, Netbackup
            // and TSM. Any other type adds none.
            switch (type)
            {
                case CollectionType.ClariionVNX:
                    var textblock = _panel.txbParagraphThree;
                    _panel.AddHyperlinkText(ref textblock, viewModel.ParagraphThreeText);
                    break;

                case CollectionType.VMAX:
                    var textblock1 = _panel.txbParagraphOne;
                    _panel.AddHyperlinkText(ref textblock1, viewModel.ParagraphOneText);
                    break;

                case CollectionType.Networker:
                case CollectionType.Netbackup:
                case CollectionType.TSM:
                    var textblock2 = _panel.txbParagraphTwoA;
                    _panel.AddHyperlinkText(ref textblock2, viewModel.ParagraphTwoAText);
                    break;
            }

        }
    }
}
