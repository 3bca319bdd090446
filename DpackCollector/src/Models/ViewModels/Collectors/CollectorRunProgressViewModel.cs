using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Models.ViewModels.Collectors
{
    public class CollectorRunProgressViewModel : INotifyPropertyChanged
    {
        private string _pauseButtonText;
        private double _progressBarProgress;
        private ProgressStatus _status;

        public string ProgressBarHeader { get; set; }
        public bool IsLiveRun { get; set; }

        /// <summary>
        /// While paused, incoming values are dropped, not queued. For example: 40 is shown, the run
        /// pauses, 55 is ignored, it resumes, and 60 is shown.
        /// </summary>
        public double ProgressBarProgress
        {
            get { return _progressBarProgress; }
            set
            {
                if (!IsPaused)
                {
                    _progressBarProgress = value;
                    NotifyPropertyChanged("ProgressBarProgress");
                }
            }
        }

        public string PauseButtonText
        {
            get { return _pauseButtonText; }
            set
            {
                _pauseButtonText = value;
                NotifyPropertyChanged("PauseButtonText");
            }
        }

        public string CancelButtonText { get; set; }
        public ICommand PauseButtonAction { get; set; }
        public ICommand CancelButtonAction { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Has no notification. While it is true, ProgressBarProgress keeps its last value.
        /// </summary>
        public bool IsPaused { get; set; }

        public ProgressStatus Status
        {
            get { return _status; }
            set
            {
                _status = value; 
                NotifyPropertyChanged("Status");
                // The header is announced together with the status so that a header that depends
                // on the status refreshes. Setting ProgressBarHeader directly raises nothing.
                NotifyPropertyChanged("ProgressBarHeader");
            }
        }


        private void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
