using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DpackCollector.Models.ViewModels.Entities
{
    /// <summary>
    /// Has the same shape as the Collectors type of the same name, but it lives in another
    /// namespace and is a separate type. A collection of one cannot hold the other.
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
