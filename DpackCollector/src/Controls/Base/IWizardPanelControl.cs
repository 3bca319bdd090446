using System.Windows.Controls;

namespace DpackCollector.Controls.Base
{
    /// <summary>
    /// A panel of the wizard: it shows its text, links included, in the text blocks it holds.
    /// </summary>
    public interface IWizardPanelControl
    {
        void AddHyperlinkText(ref TextBlock control, string text);
    }
}
