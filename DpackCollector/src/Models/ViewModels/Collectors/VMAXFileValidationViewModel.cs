/*
 * Holds the state of a file-validation screen: caption and column texts, three caller-supplied
 * commands, two flags and the grouped results shown in a list. IsLegacy, IsFileTypeOneChecked and
 * FileResults raise PropertyChanged, so code can update them after the view is bound; the text
 * properties are read when binding happens, and later changes to them are not shown.
 */
using DpackCollector.Models.ViewModels.Entities;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Collectors
{
    public class VMAXFileValidationViewModel : INotifyPropertyChanged
    {
        public string HeaderText { get; set; }
        public string ParagraphOneText { get; set; }

        public string FileTypeOneRadioButtonText { get; set; }
        public string FileTypeTwoRadioButtonText { get; set; }

        public string ColumnOneText { get; set; }
        public string ColumnTwoText { get; set; }
        public string ColumnThreeText { get; set; }
        public string YesText { get; set; }
        public string NoText { get; set; }

        public string BackButtonText { get; set; }
        public string CancelButtonText { get; set; }
        public string NextButtonText { get; set; }

        public ICommand BackButtonAction { get; set; }
        public ICommand CancelButtonAction { get; set; }
        public ICommand NextButtonAction { get; set; }

        private bool _isLegacy = false;

        public bool IsLegacy
        {
            get
            {
                return _isLegacy;
            }
            set
            {
                _isLegacy = value;
                NotifyPropertyChanged("IsLegacy");
            }
        }

        /// <summary>
        /// Has no initial value, so it reads false until set; the setter notifies on every
        /// assignment, an unchanged value included.
        /// </summary>
        private bool _isFileTypeOneChecked;
        public bool IsFileTypeOneChecked
        {
            get
            {
                return _isFileTypeOneChecked;
            }
            set
            {
                _isFileTypeOneChecked = value;
                NotifyPropertyChanged("IsFileTypeOneChecked");
            }
        }

        /// <summary>
        /// Replacing the collection raises FileResults, while items added to or removed from it are
        /// reported by the ObservableCollection itself.
        /// </summary>
        private ObservableCollection<VMAXFileValidationResultViewModel> _fileResults;

        public ObservableCollection<VMAXFileValidationResultViewModel> FileResults
        {
            get
            {
                return _fileResults;
            }
            // After the setter runs, the field holds exactly the assigned value, so assigning null
            // leaves FileResults null, and the getter returns null until the first assignment.
            set
            {
                if (_fileResults == null)
                {
                    _fileResults = new ObservableCollection<VMAXFileValidationResultViewModel>();
                }
                _fileResults = value;
                NotifyPropertyChanged("FileResults");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
