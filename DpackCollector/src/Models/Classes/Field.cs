/*
 * Bindable field that pairs a text label with a value-type value and raises PropertyChanged
 * whenever either is set.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DpackCollector.Models.Classes
{
    /// <summary>
    /// The struct constraint means Value is never null and starts as default(T), for example 0 or
    /// false.
    /// </summary>
    public class Field<T> : INotifyPropertyChanged where T : struct
    {
        public Field(){}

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
                // Raises the event on every assignment, even when the new text equals the old one.
                this.NotifyPropertyChanged();
            }
        }

        private T _value;
        public T Value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
                this.NotifyPropertyChanged();
            }
        }
        #endregion

        #region INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters pass nothing.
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
