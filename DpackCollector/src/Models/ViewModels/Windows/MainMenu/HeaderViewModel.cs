/*
 * View model for the main-menu header tabs. It tracks which tab is selected and gives each tab a
 * status and a disabled flag, raising PropertyChanged on every change so bound buttons refresh.
 * ChangeSelectedTab moves the Selected status from the old tab to the new one.
 * DisableNonSelectedTabs and EnableNonSelectedTabs lock or unlock the other tabs, depending on the
 * tab selected at the time of the call.
 */
using DpackCollector.Utility.Enums;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using DpackCollector.Properties;
using DpackCollector.Utility;

namespace DpackCollector.Models.ViewModels.Windows.MainMenu
{
    public class HeaderViewModel : INotifyPropertyChanged
    {
        private ButtonTabStatus _scanTabStatus;
        private ButtonTabStatus _uploadSiokitStatus;
        private ButtonTabStatus _aboutTabStatus;
        private MainMenuButtonTab _selectedTab;
        private bool _scanTabDisabled;
        private bool _uploadSiokitTabDisabled;
        private bool _aboutTabDisabled;

        #region ViewModel properties

        /// <summary>
        /// Label texts for the header buttons.
        /// </summary>
        public string Scans { get; set; }
        public string UploadSiokit { get; set; }
        public string Help { get; set; }
        public string About { get; set; }
        public string WebPortal { get; set; }
        #endregion

        #region Tab Commands

        /// <summary>
        /// Commands bound to the header buttons; they are assigned from outside this class.
        /// </summary>
        public ICommand ScanTab { get; set; }
        public ICommand UploadSiokitTab { get; set; }
        public ICommand HelpTab { get; set; }
        public ICommand AboutTab { get; set; }
        public ICommand WebPortalTab { get; set; }

        #endregion

        #region Tab Calculated Properties

        /// <summary>
        /// Each setter passes its property name explicitly, so the CallerMemberName default is not
        /// used.
        /// </summary>
        public ButtonTabStatus ScanTabStatus
        {
            get { return _scanTabStatus; }
            set { _scanTabStatus = value; NotifyPropertyChanged("ScanTabStatus"); }
        }

        public ButtonTabStatus UploadSiokitStatus
        {
            get { return _uploadSiokitStatus; }
            set { _uploadSiokitStatus = value; NotifyPropertyChanged("UploadSiokitStatus"); }
        }

        public ButtonTabStatus AboutTabStatus
        {
            get { return _aboutTabStatus; }
            set { _aboutTabStatus = value; NotifyPropertyChanged("AboutTabStatus"); }
        }

        public bool ScanTabDisabled
        {
            get { return _scanTabDisabled; }
            set { _scanTabDisabled = value; NotifyPropertyChanged("ScanTabDisabled"); }
        }

        public bool UploadSiokitTabDisabled
        {
            get { return _uploadSiokitTabDisabled; }
            set { _uploadSiokitTabDisabled = value; NotifyPropertyChanged("UploadSiokitTabDisabled"); }
        }

        public bool AboutTabDisabled
        {
            get { return _aboutTabDisabled; }
            set { _aboutTabDisabled = value; NotifyPropertyChanged("AboutTabDisabled"); }
        }

        public MainMenuButtonTab SelectedTab
        {
            get { return _selectedTab; }
            set
            {
                _selectedTab = value;
                NotifyPropertyChanged("SelectedTab");
            }
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Example: with Collection selected, calling this with UploadSiokit sets ScanTabStatus to
        /// NotSelected, then UploadSiokitStatus to Selected, then SelectedTab to UploadSiokit.
        /// Choosing the tab that is already selected ends with that tab still Selected, because the
        /// second switch runs after the first. Any tab outside the three cases changes no status,
        /// but it still becomes SelectedTab.
        /// </summary>
        public void ChangeSelectedTab(MainMenuButtonTab newSelected)
        {
            // This switch reads the old SelectedTab. Assigning SelectedTab first would clear the
            // wrong tab and leave the old one marked Selected.
            switch (SelectedTab)
            {
                case MainMenuButtonTab.Collection:
                    ScanTabStatus = ButtonTabStatus.NotSelected;
                    break;
                case MainMenuButtonTab.UploadSiokit:
                    UploadSiokitStatus = ButtonTabStatus.NotSelected;
                    break;
                case MainMenuButtonTab.About:
                    AboutTabStatus = ButtonTabStatus.NotSelected;
                    break;
                default:
                    break;
            }

            switch (newSelected)
            {
                case MainMenuButtonTab.Collection:
                    ScanTabStatus = ButtonTabStatus.Selected;
                    break;
                case MainMenuButtonTab.UploadSiokit:
                    UploadSiokitStatus = ButtonTabStatus.Selected;
                    break;
                case MainMenuButtonTab.About:
                    AboutTabStatus = ButtonTabStatus.Selected;
                    break;
                default:
                    break;
            }

            // Updated last, once both switches have used the old value.
            SelectedTab = newSelected;
        }

        public void DisableNonSelectedTabs()
        {
            UpdateTabs(true);
        }

        public void EnableNonSelectedTabs()
        {
            UpdateTabs(false);
        }

        /// <summary>
        /// Invokes the PropertyChange event handler with the specified propertyName
        /// to notify the control that the value of a ViewModel property has updated.
        /// </summary>
        /// <param name="propertyName"></param>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// With Collection selected, only the upload tab is toggled. With UploadSiokit selected,
        /// only the scan tab is toggled. With any other tab, neither of those two changes. The
        /// About tab is toggled in every case, even when it is the selected one.
        /// </summary>
        private void UpdateTabs(bool value)
        {
            if (SelectedTab == MainMenuButtonTab.Collection)
            {
                UploadSiokitTabDisabled = value;
            }
            else if (SelectedTab == MainMenuButtonTab.UploadSiokit)
            {
                ScanTabDisabled = value;
            }

            AboutTabDisabled = value;
        }
    }
}
