/*
 * Represents one file in a validation result, with its type, path, name and a database-match flag,
 * all set by the code that builds it.
 */
using DpackCollector.Controls.Windows.Collectors;
using System.ComponentModel;

namespace DpackCollector.Models.ViewModels.Entities
{
    public class VMAXFileValidationFileResult : INotifyPropertyChanged
    {
        private bool _isSelected;

        public VMAXFileTypes FileType { get; set; }

        public string FilePath { get; set; }

        public string FileName { get; set; }

        public bool InSolutionsDb { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// The only property here that raises PropertyChanged, so a checkbox bound to it stays in
        /// step when code changes the selection.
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
