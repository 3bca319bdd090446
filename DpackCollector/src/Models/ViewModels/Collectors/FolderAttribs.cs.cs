/*
 * Describes one chosen folder for binding: its path, the files listed under it, a count string, a
 * file-type flag and a remove command supplied by whoever builds the row. The file count is
 * computed on each read from the list, while the count string is assigned separately and is not
 * derived from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Collectors
{
    /// <summary>
    /// Row model for one chosen folder, which carries its own remove command. Only
    /// FileCountString and IsFileTypeOneChecked raise PropertyChanged, so later changes to the
    /// other properties do not reach an existing binding.
    /// </summary>
    public class FolderAttribs : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public string FolderPath { get; set; }
        /// <summary>
        /// Enumerates FilesInFolderDirectory on every read, so with three Files entries it returns
        /// 3, and it throws ArgumentNullException if the list was never assigned.
        /// </summary>
        public int TotalFileCount { get { return FilesInFolderDirectory.Count(); } }

        private string _fileCountString;
        public string FileCountString { get { return _fileCountString; } set { _fileCountString = value; NotifyPropertyChanged("FileCountString"); } }



        private bool _isFiletypeOneChecked = false;

        public bool IsFileTypeOneChecked
        {
            get
            {
                return _isFiletypeOneChecked;
            }
            set
            {
                _isFiletypeOneChecked = value;
                NotifyPropertyChanged("IsFileTypeOneChecked");
            }

        }

        public string RemoveButtonText { get; set; }
        public bool ShowMultiFileTypes { get; set; }

        public List<Files> FilesInFolderDirectory { get; set; }

        public ICommand RemoveButtonAction { get; set; }


        

    }


    public class Files
    {
        public string FilePath { get; set; }
    }
}
