using System.ComponentModel;
using System;
using System.Globalization;

namespace IAStorUtil
{
    /// <summary>
    /// base instance for all non-seriaizable tables 
    /// implements the notify-property changed event.
    /// Identifiers with the same id number of the same type 'are' equals.
    /// </summary>
    [Serializable]
    public abstract class BaseTable : INotifyPropertyChanged
    {
        private uint mId;
        private bool mLocked = false;

        /// <summary>
        /// Gets and sets RST Id.
        /// </summary>
        public uint Id
        {
            get { return this.mId; }
            // Throws InvalidOperationException once LockTable has been called.
            set { CheckLock(); this.mId = value; }
        }

        /// <summary>
        /// Locks the table, will throw after this is called on any setting method (or using a base.CheckLock() in one) in any derived classes.
        /// </summary>
        public void LockTable()
        {
            // Locking can't be undone; derived setters that call CheckLock become read-only after
            // this.
            this.mLocked = true;
        }

        protected void CheckLock()
        {
            if (mLocked)
            {
                throw new InvalidOperationException("cannot set values after class is locked");
            }
        }

        /// <summary>
        /// Data changed event that WPF watches for (via binding data source as OnPropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Property changed event for WPF
        /// </summary>
        /// <param name="value">changed event for this property</param>
        protected void OnPropertyChanged(string value)
        {
            PropertyChangedEventHandler ev = PropertyChanged;
            if (ev != null)
            {
                ev(this, new PropertyChangedEventArgs(value));
            }
        }

        /// <summary>
        /// compare instances.  Identifiers with the same id number of the same type 'are' equals.
        /// </summary>
        /// <param name="obj">object</param>
        /// <returns>true if equal human readable typed objects with same id# - false for anything else</returns>
        public override bool Equals(object obj)
        {
            // Equality uses only the exact runtime type and Id; other fields are ignored, so two
            // snapshots of the same item compare equal.
            bool base_result = false;
            if (obj == null)
            {
                base_result = false;
            }
            else if (this.GetType() != obj.GetType())
            {
                // not the same type of object not equals
                base_result = false;
            }
            else
            {
                BaseTable t = obj as BaseTable;
                if (t != null)
                {
                    if (this.Id == t.Id)
                    {
                        base_result = true;
                    }
                }
            }

            return base_result;
        }

        /// <summary>
        /// Basic supported method for hash-type notation
        /// </summary>
        /// <returns>hashcode</returns>
        public override int GetHashCode()
        {
            // Hash uses only Id, matching Equals. Changing Id while the object is in a hashed
            // collection loses it.
            return this.Id.GetHashCode();
        }
        /// <summary>
        /// Basic supported method for object.ToString().  Does not override underlying host culture information.
        /// </summary>
        /// <returns>Id as a string</returns>
        public override string ToString()
        {
            return this.Id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
