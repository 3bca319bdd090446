/*
 * Base class for wizard panels, which start collapsed and can fill a TextBlock with text passed
 * through the AddTextWithLinks extension.
 */
using System.Windows;
using System.Windows.Controls;
using DpackCollector.Utility;

namespace DpackCollector.Controls.Base
{
    public abstract class WizardPanelControl : ControlBase, IWizardPanelControl
    {
        public WizardPanelControl()
        {
            // Panels stay hidden until something sets them visible.
            Visibility = Visibility.Collapsed;
        }

        public void AddHyperlinkText(ref TextBlock control, string text)
        {
            // Clearing first drops old text; on null or empty text the block keeps whatever
            // visibility it had.
            control.Text = "";

            if (!string.IsNullOrEmpty(text))
            {
                control.Visibility = Visibility.Visible;
                control.AddTextWithLinks(text);
            }
        }
    }
}
