/*
 * Bindable field that holds a label and a SecureString value, raising PropertyChanged when either
 * is set. It also offers a shared placeholder value, in both plain and SecureString form, through
 * static members.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Security;
using DpackCollector.Utility.Classes;

namespace DpackCollector.Models.Classes
{
    public class SecureStringField : INotifyPropertyChanged
    {
        public SecureStringField()
        {
            // Value starts as an empty SecureString rather than null, so readers can use it
            // without a null check.
            _value = new SecureString();
        }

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

        private SecureString _value;
        public SecureString Value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
                // The property name is passed explicitly here, which gives the same result as
                // CallerMemberName.
                this.NotifyPropertyChanged("Value");
            }
        }

        public static string DummyValue
        {
            get
            {
                return "Password1";
            }
        }

        private static SecureString _secureDummyValue;
        /// <summary>
        /// Built from DummyValue through SecureStringHelper on first access, then cached in a
        /// static field. Every instance and caller therefore receives the same SecureString object.
        /// </summary>
        public static SecureString SecureDummyValue
        {
            get
            {
                if (_secureDummyValue == null)
                {
                    _secureDummyValue = SecureStringHelper.GetSecureString(DummyValue);
                }

                return _secureDummyValue;
            }
        }

        #endregion

        #region INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler PropertyChanged;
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
