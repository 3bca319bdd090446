/*
 * Fills the rich text box with RTF licence text chosen by the selected language and makes it
 * read-only. The resource name is EULA_ plus the language, upper-cased, and EULA_ALL is used when
 * the lookup throws.
 */
using DpackCollector.Controls.Base;
using DpackCollector.Models.ViewModels.DiscoveryPhaseSteps;
using DpackCollector.Utility.Enums;
using System.IO;
using System.Text;
using System.Windows;

namespace DpackCollector.Controls.Windows.Introduction
{
    public partial class _EulaPanelControl : WizardPanelControl
    {
        public _EulaPanelControl()
        {
            InitializeComponent();

            PopulateEulaText();
        }

        private void PopulateEulaText()
        {
            var eulaText = Properties.Resources.EULA_ALL;

            try
            {
                // For example, a language value of en gives EULA_EN; an unknown name makes
                // GetObject return null, ToString throws, and the catch falls back.
                eulaText = Properties.Resources.ResourceManager
                        .GetObject(
                            $"EULA_{LanguageHelper.SelectedLanguage}".ToUpper()
                        ).ToString();
            }
            catch
            {
                eulaText = Properties.Resources.EULA_ALL;
            }

            var eulaChar = eulaText.ToCharArray();
            var eulaByte = Encoding.Default.GetBytes(eulaChar);
            var eulaMem = new MemoryStream(eulaByte);

            rtbEula.Selection
                .Load(eulaMem, DataFormats.Rtf);

            rtbEula.IsReadOnly = true;
        }
    }
}
