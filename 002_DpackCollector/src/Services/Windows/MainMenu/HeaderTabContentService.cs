using DotNetPLog;
using DpackCollector.Controllers.Windows.MainMenu;
using DpackCollector.Models.ViewModels.Windows.MainMenu;
using DpackCollector.Services.Modals.Base;

namespace DpackCollector.Services.Windows.MainMenu
{
    /// <summary>
    /// Builds the header tab text: three localized paragraphs for the configuration and
    /// performance, protection and configuration-only descriptions; there are no commands.
    /// </summary>
    public class HeaderTabContentService : BaseModalService
    {
        private HeaderTabContentController _controller;

        public HeaderTabContentService(HeaderTabContentController controller)
        {
            _controller = controller;
        }

        public HeaderTabContentViewModel GetViewModel()
        {
            HeaderTabContentViewModel viewModel = new HeaderTabContentViewModel()
            {
                // Paragraphs
                ParagraphOneText = Strings.GetString(Strings.StringIndex.ConfigurationAndPerformance0),
                ParagraphTwoText = Strings.GetString(Strings.StringIndex.ProtectionAppSpecificConfig),
                ParagraphThreeText = Strings.GetString(Strings.StringIndex.ConfigurationOnly0)
            };

            return viewModel;
        }
    }
}
