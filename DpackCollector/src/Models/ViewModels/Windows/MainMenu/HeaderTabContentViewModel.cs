/*
 * Holds three paragraphs of text for one header tab, with no change notification.
 */
namespace DpackCollector.Models.ViewModels.Windows.MainMenu
{
    public class HeaderTabContentViewModel
    {
        public string ParagraphOneText { get; set; }
        public string ParagraphTwoText { get; set; }
        public string ParagraphThreeText { get; set; }
    }
}
