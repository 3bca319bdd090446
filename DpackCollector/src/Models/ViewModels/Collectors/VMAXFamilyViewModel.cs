/*
 * Backs a screen that offers a choice between two array families, holding caption strings, five
 * caller-supplied commands and one selection flag. Only IsLegacySelected raises PropertyChanged,
 * so it is the one value here that the view follows after binding.
 */
using System.ComponentModel;
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Collectors
{
    public class VMAXFamilyViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Callers pass the property name explicitly, so the CallerMemberName default is not used;
        /// with no subscriber the call does nothing.
        /// </summary>
        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        public string HeaderText { get; set; }
        public string ParagraphOneText { get; set; }
        public string SelectionOneHeader { get; set; }
        public string SelectionTwoHeader { get; set; }
        public string ComingSoonText { get; set; }
        public string SelectButtonText { get; set; }
        public string BackButtonText { get; set; }
        public string CancelButtonText { get; set; }
        public string NextButtonText { get; set; }

        public ICommand SelectVMAXLegacyAction { get; set; }
        public ICommand SelectVMAX3Action { get; set; }
        public ICommand BackButtonAction { get; set; }
        public ICommand CancelButtonAction { get; set; }
        public ICommand NextButtonAction { get; set; }


        private bool _isLegacySelected = false;

        public bool IsLegacySelected
        {
            get
            {
                return _isLegacySelected;
            }
            set
            {
                // The flag starts false, and the setter raises the notification even when the new
                // value equals the old one.
                _isLegacySelected = value;
                NotifyPropertyChanged("IsLegacySelected");
            }

        }


    }
}
