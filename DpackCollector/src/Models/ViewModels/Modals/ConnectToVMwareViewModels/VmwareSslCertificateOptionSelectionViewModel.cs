/*
 * Backs a dialog for picking how SSL certificates are handled on a VMware connection. It holds a
 * lazily created list of option rows, the chosen option value, display texts, command slots and a
 * Cancelled flag. Only CertificateOptions raises PropertyChanged when assigned; every other member
 * is a plain value or a value-only property.
 */
using DpackCollector.Models.ViewModels.Entities;
using DpackCollector.Utility.Enums;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Modals.ConnectToVMwareViewModels
{
    public class VmwareSslCertificateOptionSelectionViewModel : INotifyPropertyChanged
    {
        private ObservableCollection<VMwareSslCertificateOptionViewModel> _certificateOptions;
        public string Title { get; set; }
        public string Notes { get; set; }

        public ObservableCollection<VMwareSslCertificateOptionViewModel> CertificateOptions
        {
            get
            {
                // Created lazily, so the getter never returns null, even after null has been
                // assigned.
                if (_certificateOptions == null)
                {
                    _certificateOptions = new ObservableCollection<VMwareSslCertificateOptionViewModel>();
                }
                return _certificateOptions;
            }
            set
            {
                _certificateOptions = value;
                NotifyPropertyChanged();
            }
        }

        private VmwareSslCertificateOption _selectedOption;
        /// <summary>
        /// Stored without a change notification. It is a separate value from the IsSelected flags
        /// of the rows in CertificateOptions, and nothing in this class links the two.
        /// </summary>
        public VmwareSslCertificateOption SelectedOption
        {
            get { return _selectedOption; }
            set
            {
                _selectedOption = value;
            }
        }

        public ICommand SelectOption { get; set; }
        public ICommand OK { get; set; }
        public string OkButtonText { get; set; }
        public ICommand Cancel { get; set; }
        public string CancelButtonText { get; set; }

        #region INotifyPropertyChanged Member

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "") //this attribute allows you to omit the property name, 
        // because it automatically generates it for you 
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Plain flag set by outside code; it is not announced through PropertyChanged.
        /// </summary>
        public bool Cancelled { get; set; }
        #endregion

    }
}
