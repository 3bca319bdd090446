/*
 * Bindable field that pairs a text label with a string value and raises PropertyChanged whenever
 * either is set.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DpackCollector.Models.Classes
{
    public class StringField : INotifyPropertyChanged
    {
        public StringField() { }

        #region Properties
        private string _label;
        public string Label
        {
            get
            {
                return this._label;
            }
            set
            {
                this._label = value;
                this.NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Not initialised, so Value is null until it is first assigned.
        /// </summary>
        private string _value;
        public string Value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
                // Notifies on every assignment, including an assignment of the same string.
                this.NotifyPropertyChanged();
            }
        }


        #endregion

        #region INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The property name comes from CallerMemberName, so the setters pass nothing.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName]string propertyName = "") // assign default
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
