/*
 * View model for one protocol choice, holding the protocol, its labels and tab order. Only
 * IsSelected raises PropertyChanged, so later changes to the other properties do not reach bound
 * views.
 */
using DotNetPLog;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DpackCollector.Models.ViewModels.Entities
{
    public class ProtocolViewModel: INotifyPropertyChanged
    {
        public TargetProtocol TargetProtocol { get; set; }
        public string RadioButtonLabel { get; set; }
        public string AddressTextBoxLabel { get; set; }
        public int TabIndex { get; set; }

        private bool _isSelected;
        public bool IsSelected
        {
            get
            {
return _isSelected;
            }
            set
            {
                _isSelected = value;
                // The name is passed explicitly, and every set raises the event, even when the
                // value is unchanged.
                NotifyPropertyChanged("IsSelected");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
