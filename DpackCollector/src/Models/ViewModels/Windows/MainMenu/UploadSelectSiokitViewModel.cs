/*
 * Holds the display text, commands and selected kit name that a kit upload view binds to. The
 * strings and commands are plain settable properties that the code creating the model fills in.
 * Setting IokitName stores the value and then raises PropertyChanged through
 * NotifyPropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Windows.MainMenu
{
    /// <summary>
    /// Backs the kit upload screen. Only IokitName raises change notifications.
    /// </summary>
    public class UploadSelectSiokitViewModel : INotifyPropertyChanged
    {
        private string _iokitName;
        #region Display Strings
        public String UploadTitle { get; set; }
        public String UploadParagraphOne { get; set; }
        public String UploadParagraphTwo { get; set; }
        public String HeaderText { get; set; }
        public String HintText { get; set; }
        public String UploadBrowseButtonText { get; set; }
        public String UploadUploadButtonText { get; set; }
        #endregion

        /// <summary>
        /// This class never assigns these commands, so each stays null until set from outside.
        /// </summary>
        public ICommand BrowseForIokit { get; set; }
        public ICommand UploadIokit { get; set; }
        public ICommand ClearIokitSaved { get; set; }

        /// <summary>
        /// Raises no change notification, unlike IokitName, so a view bound to it will not refresh
        /// when it changes.
        /// </summary>
        public String IokitPath { get; set; }

        public String IokitName
        {
            get
            {
                return _iokitName;
            }
            set
            {
                // The value is stored before notifying, so handlers that read IokitName see the
                // new value.
                _iokitName = value;
                // The name is passed explicitly, though the CallerMemberName default would also
                // give IokitName inside this setter.
                NotifyPropertyChanged("IokitName");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            // The check skips raising when no handler has subscribed, such as before a view binds.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
