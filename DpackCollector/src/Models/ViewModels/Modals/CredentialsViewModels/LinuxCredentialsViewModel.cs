/*
 * Carries the inputs and labels of a Linux credentials prompt: user names, three SecureStringField
 * passwords, tooltips, the target server name and two commands. ShowSuperUserPrompt, SudoEnabled
 * and SuperUserEnabled raise PropertyChanged, so the view can react to them after binding; the
 * remaining properties are plain values the view reads once.
 */
using DpackCollector;
using DpackCollector.Models.Classes;
using System.ComponentModel;
using System.Security;
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Modals.CredentialsViewModels
{
    public class LinuxCredentialsViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        public string TitleText { get; set; }
        public string InstructionText { get; set; }
        public string UsernameTextBoxLabel { get; set; }
        public string SudoInstructionsParagraph { get; set; }
        public string SuperUsernameTextBoxLabel { get; set; }
        public string SudoPasswordToolTip { get; set; }
        public string SuperUserUsernameToolTip { get; set; }
        public string UsernameText { get; set; }
        public string SuperUserUsernameText { get; set; }
        public SecureStringField UsernamePassword { get; set; }
        public SecureStringField SudoPassword { get; set; }
        public SecureStringField SuperUserPassword { get; set; }
        public string ServerName { get; set; }
        /// <summary>
        /// Plain flags: changing PasswordIsCached or IsCancelled after binding does not update the
        /// view, and nothing here resets them.
        /// </summary>
        public bool PasswordIsCached { get; set; }
        public bool IsCancelled { get; set; }

        /// <summary>
        /// All three flags start false, and each setter notifies even when the value is unchanged;
        /// nothing here keeps the three flags consistent with each other.
        /// </summary>
        private bool _showSuperUserPrompt = false;

        public bool ShowSuperUserPrompt
        {
            get
            {
                return _showSuperUserPrompt;
            }
            set
            {
                _showSuperUserPrompt = value;
                NotifyPropertyChanged("ShowSuperUserPrompt");
            }
        }

        private bool _sudoEnabled = false;

        public bool SudoEnabled
        {
            get
            {
                return _sudoEnabled;
            }
            set
            {
                _sudoEnabled = value;
                NotifyPropertyChanged("SudoEnabled");
            }
        }

        private bool _superUserEnabled = false;

        public bool SuperUserEnabled
        {
            get
            {
                return _superUserEnabled;
            }
            set
            {
                _superUserEnabled = value;
                NotifyPropertyChanged("SuperUserEnabled");
            }
        }

        public string NextButtonText { get; set; }


        public ICommand NextButtonAction { get; set; }

        public ICommand QuitButtonAction { get; set; }
    }
}
