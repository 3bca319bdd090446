using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DpackCollector.Models.ViewModels.Collectors
{
    /// <summary>
    /// Backs one row in a file validation list. Only IsFound notifies, so later changes to FileName
    /// or IsRequired do not reach the view.
    /// </summary>
    public sealed class FileValidationListViewModel : INotifyPropertyChanged
    {
        private bool _isFound { get; set; }

        public string FileName { get; set; }
        public bool IsRequired { get; set; }
        public bool IsFound
        {
            get
            {
                return _isFound;
            }
            set
            {
                _isFound = value;
                NotifyPropertyChanged("IsFound");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
