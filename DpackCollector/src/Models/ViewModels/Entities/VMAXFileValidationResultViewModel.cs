/*
 * Groups the validation results for several files under one Id, with two independent selection
 * flags and a notifying IsSelected.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace DpackCollector.Models.ViewModels.Entities
{
    public class VMAXFileValidationResultViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// A plain List, so adding or removing entries does not update a bound view.
        /// </summary>
        public List<VMAXFileValidationFileResult> Files { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        private bool _isSelected;

        public string Id { get; set; }
        public bool DisableSelect { get; set; }
        public bool CanSelect { get; set; }

        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Setting it does not touch the IsSelected of the entries in Files, and nothing in this
        /// class links group selection to file selection.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }
    }
}
