/*
 * Wizard panel that empties the shared AppRunner.Settings file and folder lists each time it
 * becomes visible, so selections from an earlier pass do not carry over.
 */
using System.Windows;

using DpackCollector.Controls.Base;

namespace DpackCollector.Controls.Windows.Collectors
{
    public partial class _FileValidationOsType : WizardPanelControl
    {
        public _FileValidationOsType()
        {
            this.InitializeComponent();
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(this.VisibilityUpdate);
        }

        /// <summary>
        /// IsVisibleChanged also fires on hiding, which the Visibility check skips; null lists are
        /// left null rather than created.
        /// </summary>
        public void VisibilityUpdate(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((sender as _FileValidationOsType).Visibility != Visibility.Visible)
            {
                return;
            }

            if (AppRunner.Settings.FileList != null)
            {
                AppRunner.Settings.FileList.Clear();
            }

            if (AppRunner.Settings.FolderList != null)
            {
                AppRunner.Settings.FolderList.Clear();
            }
        }
    }
}
