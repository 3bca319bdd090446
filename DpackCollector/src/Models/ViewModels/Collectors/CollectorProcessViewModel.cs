/*
 * Holds title text, a title icon, support text and a header visibility flag for data binding. Only
 * ShowHeader raises PropertyChanged, so bound views see later changes to it but not to the other
 * three properties. Those must be set before the binding reads them.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace DpackCollector.Models.ViewModels.Collectors
{
    public class CollectorProcessViewModel : INotifyPropertyChanged
    {
        private bool _showHeader { get; set; }

        public string TitleText { get; set; }

        public ImageSource TitleIcon { get; set; }

        public string SupportText { get; set; }

        public bool ShowHeader
        {
            get
            {
                return _showHeader;
            }
            set
            {
                _showHeader = value;
                // nameof is passed explicitly, although CallerMemberName would supply the same
                // name here.
                NotifyPropertyChanged(nameof(ShowHeader));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
