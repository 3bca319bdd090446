/*
 * Builds the about tab's view model from three localized paragraphs; no commands are attached, so
 * the tab only displays text.
 */
using DotNetPLog;
using DpackCollector.Controllers.Windows.MainMenu;
using DpackCollector.Models.ViewModels.Windows.MainMenu;
using DpackCollector.Services.Modals.Base;

namespace DpackCollector.Services.Windows.MainMenu
{
    public class HeaderTabContentService : BaseModalService
    {
        private HeaderTabContentController _controller;

        public HeaderTabContentService(HeaderTabContentController controller)
        {
            _controller = controller;
        }

        /// <summary>
        /// Creates a new view model on each call, looking up every text again through Strings at
        /// that moment.
        /// </summary>
        public HeaderTabContentViewModel GetViewModel()
        {
            HeaderTabContentViewModel viewModel = new HeaderTabContentViewModel()
            {
                // Paragraphs
                ParagraphOneText = Strings.GetString(Strings.StringIndex.AboutTab_ParagraphOne),
                ParagraphTwoText = Strings.GetString(Strings.StringIndex.AboutTab_ParagraphTwo),
                ParagraphThreeText = Strings.GetString(Strings.StringIndex.AboutTab_ParagraphThree)
            };

            return viewModel;
        }
    }
}
