using System;

namespace IAStorUtil
{
    /// <summary>
    /// This class is responsible for tracking each arrays on the system that are recognized by
    /// the utility and the application. This table hierarchy starts at the bottom of the tree structure.
    /// The structure consists of Disks>Arrays>Volume>Logicaldisks.
    /// This level maintains an UID relation to the Arrays that the disks are assigned to
    /// and the arrays that individual volumes were created on.
    /// </summary>
    [Serializable]
    public class ArrayTable : BaseTable
    {
        #region Fields
        /// <summary>
        /// The array Id comes from BaseTable; volumes link to the array through
        /// VolumeTable.ArrayId.
        /// </summary>
        private UInt32 mControllerId;
        private String mArrayName;
        private RawArrayState mRawState;

        /// <summary>
        /// TotalSize and FreeSize are in kilobytes, while MinDiskSizeInBytes is in bytes, so
        /// convert before comparing them.
        /// </summary>
        private UInt32 mTotalSize;
        private UInt32 mFreeSize;

        private bool mWriteCacheState;
        private bool mIsBusy;
        private ArrayEncryptionState mEncrypted;

        /// <summary>
        /// UInt64 is used because disk sizes in bytes go beyond the UInt32 range of the kilobyte
        /// fields.
        /// </summary>
        private UInt64 mMinDiskSizeInBytes;
        #endregion // Fields

        #region Constructor
        /// <summary>
        /// Construct an empty array table
        /// </summary>
        public ArrayTable()
        {
        }

        /// <summary>
        /// Construct an empty array table with specified id
        /// </summary>
        public ArrayTable(UInt32 id)
        {
            // The id is set through the Id property inherited from BaseTable.
            this.Id = id;
        }
        #endregion // Constructor

        #region Properties

        /// <summary>
        /// Gets or sets the controller id for this array
        /// </summary>
        public UInt32 ControllerId
        {
            get { return mControllerId; }
            set { CheckLock(); mControllerId = value; }
        }

        /// <summary>
        /// Gets or sets the user defined name of this array index
        /// </summary>
        public String ArrayName
        {
            get { return mArrayName; }
            set { CheckLock(); mArrayName = value; }
        }

        /// <summary>
        /// Gets or sets the RAW state of the array
        /// </summary>
        public RawArrayState RawState
        {
            get { return mRawState; }
            set { CheckLock(); mRawState = value; }
        }

        /// <summary>
        /// Total Adjusted disk space in KILOBYTES
        /// </summary>
        public UInt32 TotalSize
        {
            get { return mTotalSize; }
            set { CheckLock(); mTotalSize = value; }
        }

        /// <summary>
        /// Free space available in this array in kilobytes.
        /// </summary>
        public UInt32 FreeSize
        {
            get { return mFreeSize; }
            set { CheckLock(); mFreeSize = value; }
        }

        /// <summary>
        /// Returns the state of the write cache settings
        /// </summary>
        public bool WriteCacheEnabled
        {
            get { return mWriteCacheState; }
            set { CheckLock(); mWriteCacheState = value; }
        }

        /// <summary>
        /// Gets or sets the IsBusy status of the array
        /// </summary>
        public bool IsBusy
        {
            get { return mIsBusy; }
            set { CheckLock(); mIsBusy = value; }
        }

        /// <summary>
        /// Encryption state of the array; Update copies it and fires "Encrypted".
        /// </summary>
        public ArrayEncryptionState Encrypted
        {
            get { return mEncrypted; }
            set { CheckLock(); mEncrypted = value; }
        }

        /// <summary>
        /// Returns the minimum disk size in bytes in the array
        /// </summary>
        public UInt64 MinDiskSizeInBytes
        {
            get { return mMinDiskSizeInBytes; }
            set { CheckLock(); mMinDiskSizeInBytes = value; }
        }

        #endregion // Properties

        /// <summary>
        /// Update the properties from the given ArrayTable and fire property change events
        /// </summary>
        public void Update(ArrayTable updatedTable)
        {
            // Fields are written directly without CheckLock, and a change event fires only when
            // the value differs.
            if (Object.Equals(this.mControllerId, updatedTable.ControllerId) == false)
            {
                this.mControllerId = updatedTable.ControllerId;
                OnPropertyChanged("ControllerId");
            }
            if (Object.Equals(this.mArrayName, updatedTable.ArrayName) == false)
            {
                this.mArrayName = updatedTable.ArrayName;
                OnPropertyChanged("ArrayName");
            }
            if (Object.Equals(this.mRawState, updatedTable.RawState) == false)
            {
                this.mRawState = updatedTable.RawState;
                OnPropertyChanged("RawState");
            }
            if (Object.Equals(this.mTotalSize, updatedTable.TotalSize) == false)
            {
                this.mTotalSize = updatedTable.TotalSize;
                OnPropertyChanged("TotalSize");
            }
            if (Object.Equals(this.mFreeSize, updatedTable.FreeSize) == false)
            {
                this.mFreeSize = updatedTable.FreeSize;
                OnPropertyChanged("FreeSize");
            }
            if (Object.Equals(this.mWriteCacheState, updatedTable.WriteCacheEnabled) == false)
            {
                this.mWriteCacheState = updatedTable.WriteCacheEnabled;
                OnPropertyChanged("WriteCacheEnabled");
            }
            if (Object.Equals(this.mIsBusy, updatedTable.IsBusy) == false)
            {
                this.mIsBusy = updatedTable.IsBusy;
                OnPropertyChanged("IsBusy");
            }
            if (Object.Equals(this.mEncrypted, updatedTable.Encrypted) == false)
            {
                this.mEncrypted = updatedTable.Encrypted;
                OnPropertyChanged("Encrypted");
            }
            if (Object.Equals(this.mMinDiskSizeInBytes, updatedTable.MinDiskSizeInBytes) == false)
            {
                this.mMinDiskSizeInBytes = updatedTable.MinDiskSizeInBytes;
                OnPropertyChanged("MinDiskSizeInBytes");
            }
            
        }

        #region Helpers
        /// <summary>
        /// Returns true if the array contains a recovery volume (ie IRRT).
        /// </summary>
        public bool ContainsRecoveryVolume(SystemData sysData)
        {
            bool rv = false;
            // A null sysData gives false rather than throwing.
            if (sysData != null)
            {
                foreach (VolumeTable volume in sysData.Volumes)
                {
                    // Only volumes on this array are checked; a volume whose raid level id is not
                    // found is skipped.
                    if (volume.ArrayId == this.Id)
                    {
                        RaidLevelTable raidLevel = sysData.GetRaidLevelById(volume.RaidLevelId);
                        // Irrt is the recovery volume level; the scan stops at the first match.
                        if (raidLevel != null && raidLevel.RaidLevel == RaidType.Irrt)
                        {
                            rv = true;
                            break;
                        }
                    }
                }
            }
            return rv;
        }

        /// <summary>
        /// returns true if the array contains a cache volume
        /// </summary>
        public bool ContainsCacheVolume(SystemData sysData)
        {
            bool rv = false;
            if (sysData != null)
            {
                foreach (VolumeTable volume in sysData.Volumes)
                {
                    if (volume.ArrayId == this.Id)
                    {
                        RaidLevelTable raidLevel = sysData.GetRaidLevelById(volume.RaidLevelId);
                        // RaidSdr0 is the level that NVCacheAction gives to cache volumes, so it
                        // marks a cache volume here.
                        if (raidLevel != null && raidLevel.RaidLevel == RaidType.RaidSdr0)
                        {
                            rv = true;
                            break;
                        }
                    }
                }
            }
            return rv;
        }
        #endregion // Helpers        
    }

}
