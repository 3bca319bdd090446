/*
 * Pairs a radio-button label with one VMware SSL certificate option and a selection flag, raising
 * PropertyChanged when the flag changes. Option has a private setter and is assigned only by the
 * two-argument constructor. The parameterless constructor leaves both Option and the label unset.
 */
using System.ComponentModel;

using Microsoft.Win32;
using DotNetPLog;
using DpackCollector.Controllers.Modals.Interfaces;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Models.ViewModels.Entities
{
    public class VMwareSslCertificateOptionViewModel : INotifyPropertyChanged
    {
        private bool _isSelected;
        public VMwareSslCertificateOptionViewModel()
        {

        }
        public VMwareSslCertificateOptionViewModel(string radioButtonLabel, VmwareSslCertificateOption option)
        {
            RadioButtonLabel = radioButtonLabel;
            Option = option;
        }
        public string RadioButtonLabel { get; set; }

        // used to get notified when the row is selected or deselecte
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // The flag is stored only on this instance. Nothing here clears the flag on other
                // options in the same group.
                _isSelected = value;
                NotifyPropertyChanged();
            }
        }

        public VmwareSslCertificateOption Option { get; private set; }

        #region INotifyPropertyChanged Member

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "") //this attribute allows you to omit the property name, 
        // because it automatically generates it for you 
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
