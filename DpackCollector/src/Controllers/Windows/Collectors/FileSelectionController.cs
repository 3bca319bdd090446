/*
 * Builds the file selection step, whose view model comes from FileSelectionService.
 */
using DotNetPLog;
using DpackCollector.Utility.Enums;
using DpackCollector.Controllers.Base;
using DpackCollector.Controls.Windows.Collectors;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Services.Collectors;

namespace DpackCollector.Controllers.Windows.Collectors
{
    public class FileSelectionController : LinkedListBaseController<_FileSelection, FileSelectionService>
    {
        public FileSelectionController() : base(new _FileSelection())
        {
            _service = new FileSelectionService(this);
            _panel.DataContext = _service.GetViewModel();
            var viewModel = (FileSelectionViewModel)_panel.DataContext;
            // The collection type is read from shared settings at construction, so it must already
            // be set by then. Only VMAX gets hyperlink text in paragraph one; every other type
            // adds none.
            var type =  AppRunner.Settings.CurrentCollectionType;
            switch (type)
            {
                case CollectionType.VMAX:
                    var textblock = _panel.txbParagraphOne;
                    _panel.AddHyperlinkText(ref textblock, viewModel.ParagraphOneText);
                    break;
            }
        }
    }
}
