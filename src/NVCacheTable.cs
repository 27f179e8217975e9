using System;

namespace IAStorUtil
{

    /// <summary>
    /// This class contains all Nvcache related information. It is the nvcache equivalent of ControllerTable
    /// </summary>
    [Serializable]
    public class NVCacheTable : BaseTable
    {
        /// <summary>
        /// Get or sets the serial number of the NVCache instance.
        /// </summary>
        public String SerialNo
        {
            // A null serial is allowed; Update compares it with Object.Equals.
            get { return this.mSerialNo; }
            set { this.CheckLock(); this.mSerialNo = value; }
        }

        /// <summary>
        /// Gets or sets the handle of the Accelerated Volume.
        /// </summary>
        public UInt32 AcceleratedVolHandle
        {
            get { return this.mAccelVolHandle; }
            set { CheckLock(); this.mAccelVolHandle = value; }
        }

        /// <summary>
        /// Gets or sets the handle of the Accelerated Disk.
        /// </summary>
        public UInt32 AcceleratedDiskHandle
        {
            get { return this.mAccelDiskHandle; }
            set { this.CheckLock(); this.mAccelDiskHandle = value; }
        }

        /// <summary>
        /// Gets or sets the handle of the Volume being used as a cache.
        /// </summary>
        public UInt32 VolUsedAsCache
        {
            get { return this.mVolUsedAsCache; }
            set { this.CheckLock(); this.mVolUsedAsCache = value; }
        }

        /// <summary>
        /// Gets or sets the size of the cache volume.
        /// </summary>
        public UInt32 CacheSize
        {
            // CacheSize is a UInt32, and its unit is not fixed by this class.
            get { return this.mCacheSize; }
            set { this.CheckLock(); this.mCacheSize = value; }
        }

        /// <summary>
        /// Gets or sets the mode of the Nvcache (Not present - Maximized Capacity - Enhanced Performance - Maximized Performance).
        /// </summary>
        public NVCacheMode NvcacheMode
        {
            get { return this.mNvcacheMode; }
            set { CheckLock(); this.mNvcacheMode = value; }
        }

        /// <summary>
        /// Health of the cache; Update copies it and raises "CacheHealth".
        /// </summary>
        public NVCacheHealth CacheHealth
        {
            get { return this.mCacheHealth; }
            set { CheckLock(); this.mCacheHealth = value; }
        }

        /// <summary>
        /// Gets or sets the Completion percent of a Mode change, if one is occuring.
        /// </summary>
        public Double ModeChangePercentComplete
        {
            // This is only meaningful while a mode change is running, and the class does not clamp
            // its range.
            get
            {
                return this.mModeChangePercentComplete;                
            }
            set { CheckLock(); this.mModeChangePercentComplete = value; }
        }

        /// <summary>
        /// Update the properties from the given NVCacheTable and fire property change event
        /// </summary>
        public void Update(NVCacheTable updatedTable)
        {
            // Fields are written without CheckLock, and a change event fires only when the value
            // differs.
            if (Object.Equals(this.mSerialNo, updatedTable.SerialNo) == false)
            {
                this.mSerialNo = updatedTable.SerialNo;
                OnPropertyChanged("SerialNo");
            }
            if (Object.Equals(this.mAccelVolHandle, updatedTable.AcceleratedVolHandle) == false)
            {
                this.mAccelVolHandle = updatedTable.AcceleratedVolHandle;
                OnPropertyChanged("AcceleratedVolHandle");
            }
            if (Object.Equals(this.mAccelDiskHandle, updatedTable.AcceleratedDiskHandle) == false)
            {
                this.mAccelDiskHandle = updatedTable.AcceleratedDiskHandle;
                OnPropertyChanged("AcceleratedDiskHandle");
            }
            if (Object.Equals(this.mVolUsedAsCache, updatedTable.VolUsedAsCache) == false)
            {
                this.mVolUsedAsCache = updatedTable.VolUsedAsCache;
                OnPropertyChanged("VolUsedAsCache");
            }
            if (Object.Equals(this.mCacheSize, updatedTable.CacheSize) == false)
            {
                this.mCacheSize = updatedTable.CacheSize;
                OnPropertyChanged("CacheSize");
            }
            if (Object.Equals(this.mCacheHealth, updatedTable.CacheHealth) == false)
            {
                this.mCacheHealth = updatedTable.CacheHealth;
                OnPropertyChanged("CacheHealth");
            }
            if (Object.Equals(this.mNvcacheMode, updatedTable.NvcacheMode) == false)
            {
                this.mNvcacheMode = updatedTable.NvcacheMode;
                OnPropertyChanged("NvcacheMode");
            }
            // Double comparison is exact, so any small progress step raises an event.
            if (Object.Equals(this.mModeChangePercentComplete, updatedTable.ModeChangePercentComplete) == false)
            {
                this.mModeChangePercentComplete = updatedTable.ModeChangePercentComplete;
                OnPropertyChanged("ModeChangePercentComplete");
            }

        }

        #region Fields


        #region String
        private String mSerialNo;
        #endregion // String

        #region UInt32
        private UInt32 mAccelVolHandle;
        private UInt32 mAccelDiskHandle;
        private UInt32 mVolUsedAsCache;
        private UInt32 mCacheSize;
        #endregion // UInt32

        #region NVCacheMode
        private NVCacheMode mNvcacheMode;
        #endregion // NVCacheMode

        private NVCacheHealth mCacheHealth;

        #region Double
        private Double mModeChangePercentComplete;
        #endregion

        #endregion // Fields

    }

}
