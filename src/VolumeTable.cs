using System;
using System.Management;
using System.Xml.Serialization;

namespace IAStorUtil
{
    /// <summary>
    /// Representation of a volume created from a RAID array.
    /// </summary>
    [Serializable]
    public class VolumeTable : BaseTable
    {
        /// <summary>
        /// Setters go through CheckLock, while Update writes these fields directly and raises a
        /// change notice only for values that differ.
        /// </summary>
        private uint mArrayId;
        private uint mControllerId;
        private string mVolumeName;
        private uint mRaidLevelId;
        private DateTime mLastVerifyDate;
        private DateTime mLastUpdateDate;
        private uint mVerifyErrors;
        private uint mVerifyBadBlocks;
        private double mPercentComplete;
        private uint mTotalSize;
        private VolumeState mVolumeState;
        private RawVolumeState mRawVolumeState;
        private StripSize mStripSize;
        private VolumeCacheState mCacheState;
        private bool mSystemVolume;
        private bool mBusy;
        private bool mInitialized;
        private uint mPhysicalSectorSize;
        private uint mLogicalSectorSize;
        private bool mIsManualSync;
        private IrrtSubstate mIrrtDetail;
        private bool mIsNVCache;
        private bool mIsAccelerated;
        private bool mIsExtraSpaceVol;
        private double mAccelModeChangePercentDone;
        private NVCacheMode mAccelerationMode;

        #region Constructors
        /// <summary>
        /// Creates a new VolumeTable object.
        /// </summary>
        public VolumeTable()
        {
        }

        /// <summary>
        /// Creates a new volume table using the provided Id
        /// and RAID level.
        /// </summary>
        /// <param name="id">The volume ID to identify the volume with.</param>
        /// <param name="raidId">The volume RAID level.</param>
        public VolumeTable(uint id, uint raidId)
        {
            // Both values are set through their properties, so CheckLock runs for each one.
            Id = id;
            RaidLevelId = raidId;
        }
        #endregion


        #region Public Properties

        /// <summary>
        /// Gets or sets the array ID this volume belongs to.
        /// </summary>
        public uint ArrayId
        {
            get
            {
                return mArrayId;
            }
            set
            {
                CheckLock();
                mArrayId = value;
            }
        }

        /// <summary>
        /// Gets or sets the controller ID this volume belongs to.
        /// </summary>
        public uint ControllerId
        {
            get
            {
                return mControllerId;
            }
            set
            {
                CheckLock();
                mControllerId = value;
            }
        }

        /// <summary>
        /// Gets or sets the volume name.
        /// </summary>
        public string VolumeName
        {
            get
            {
                return mVolumeName;
            }
            set
            {
                CheckLock();
                mVolumeName = value;
            }
        }

        /// <summary>
        /// Gets or sets the RAID level (do not call this set method after
        /// the VolumeTable is created).
        /// </summary>
        public uint RaidLevelId
        {
            get
            {
                return mRaidLevelId;
            }
            set
            {
                CheckLock();
                mRaidLevelId = value;
            }
        }

        /// <summary>
        /// Gets or sets the date the volume was last verified.
        /// </summary>
        public DateTime LastVerifyDate
        {
            get
            {
                return mLastVerifyDate;
            }
            set
            {
                CheckLock();
                mLastVerifyDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the date of metadata update.
        /// </summary>
        public DateTime LastUpdateDate
        {
            get
            {
                return mLastUpdateDate;
            }
            set
            {
                CheckLock();
                mLastUpdateDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of verify errors found in the last verify.
        /// </summary>
        public uint VerifyErrors
        {
            get
            {
                return mVerifyErrors;
            }
            set
            {
                CheckLock();
                mVerifyErrors = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of bad blocks found in the last verify.
        /// </summary>
        public uint VerifyBadBlocks
        {
            get
            {
                return mVerifyBadBlocks;
            }
            set
            {
                CheckLock();
                mVerifyBadBlocks = value;
            }
        }

        /// <summary>
        /// Gets or sets the percent complete if a verify operation is in progress.
        /// </summary>
        public double PercentComplete
        {
            get
            {
                return mPercentComplete;
            }
            set
            {
                CheckLock();
                mPercentComplete = value;
            }
        }

        /// <summary>
        /// Gets or sets the size of the volume in MB.
        /// </summary>
        public uint TotalSize
        {
            get
            {
                return mTotalSize;
            }
            set
            {
                CheckLock();
                mTotalSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the state of the volume. Called "VolumeState" in the driver.
        /// </summary>
        public VolumeState State
        {
            get
            {
                return mVolumeState;
            }
            set
            {
                CheckLock();
                mVolumeState = value;
            }
        }

        /// <summary>
        /// Gets or sets the raw volume state of the volume.
        /// </summary>
        public RawVolumeState RawVolumeState
        {
            get
            {
                return mRawVolumeState;
            }
            set
            {
                CheckLock();
                mRawVolumeState = value;
            }
        }

        /// <summary>
        /// Gets or sets the strip size of the volume.
        /// </summary>
        public StripSize StripSize
        {
            get
            {
                return mStripSize;
            }
            set
            {
                CheckLock();
                mStripSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the cache state of the volume.
        /// </summary>
        public VolumeCacheState CacheState
        {
            get
            {
                return mCacheState;
            }
            set
            {
                CheckLock();
                mCacheState = value;
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating whether this volume is the system volume.
        /// </summary>
        public bool SystemVolume
        {
            get
            {
                return mSystemVolume;
            }
            set
            {
                CheckLock();
                mSystemVolume = value;
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating whether this volume is involved in any
        /// operations such as rebuild,etc. AKA busy.
        /// </summary>
        public bool Busy
        {
            get { return mBusy; }
            set
            {
                CheckLock();
                mBusy = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the volume is initialized
        /// </summary>
        public bool Initialized
        {
            get { return mInitialized; }
            set
            {
                CheckLock();
                mInitialized = value;
            }
        }

        /// <summary>
        /// Gets or sets the physical sector size of the volume.
        /// </summary>
        public uint PhysicalSectorSize
        {
            get { return mPhysicalSectorSize; }
            set
            {
                CheckLock();
                mPhysicalSectorSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the logical sector size of the volume.
        /// </summary>
        public uint LogicalSectorSize
        {
            get { return mLogicalSectorSize; }
            set
            {
                CheckLock();
                mLogicalSectorSize = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the volume uses manual or continuous sync in IRRT.
        /// </summary>
        public bool IsManualSync
        {
            get { return mIsManualSync; }
            set
            {
                CheckLock();
                mIsManualSync = value;
            }
        }

        /// <summary>
        /// Gets or sets the IRRT Substate.
        /// </summary>
        public IrrtSubstate IrrtDetail
        {
            get { return mIrrtDetail; }
            set
            {
                CheckLock();
                mIrrtDetail = value;
            }
        }

        /// <summary>
        /// For RST driver versions that support change acceleration
        /// mode tasks, gets the percent done of the task.
        /// </summary>
        public double AccelModeChangePercentDone
        {
            get { return mAccelModeChangePercentDone; }
            set
            {
                CheckLock();
                mAccelModeChangePercentDone = value;
            }
        }

        /// <summary>
        /// For RST driver versions that support change acceleration
        /// mode tasks, gets the acceleration mode the most recent change task.
        /// </summary>
        public NVCacheMode AccelerationMode
        {
            get { return mAccelerationMode; }
            set
            {
                CheckLock();
                mAccelerationMode = value;
            }
        }
        #endregion


        /// <summary>
        /// Copies the values of the changed object properties to this volume.
        /// </summary>
        /// <param name="updatedTable">The volume containing updated values.</param>
        public void Update(VolumeTable updatedTable)
        {
            // Same rule as the other tables: copy the value only when it differs, then raise its
            // notice. A null updatedTable throws here.
            if (mArrayId != updatedTable.ArrayId)
            {
                mArrayId = updatedTable.ArrayId;
                OnPropertyChanged("ArrayId");
            }
            if (mControllerId != updatedTable.ControllerId)
            {
                mControllerId = updatedTable.ControllerId;
                OnPropertyChanged("ControllerId");
            }
            if (mVolumeName != updatedTable.VolumeName)
            {
                mVolumeName = updatedTable.VolumeName;
                OnPropertyChanged("VolumeName");
            }
            if (mRaidLevelId != updatedTable.RaidLevelId)
            {
                mRaidLevelId = updatedTable.RaidLevelId;
                OnPropertyChanged("RaidLevelId");
            }
            // DateTime comparison uses ticks only, so two values that differ only in Kind count as
            // equal and raise no notice.
            if (mLastVerifyDate != updatedTable.LastVerifyDate)
            {
                mLastVerifyDate = updatedTable.LastVerifyDate;
                OnPropertyChanged("LastVerifyDate");
            }
            if (mLastUpdateDate != updatedTable.LastUpdateDate)
            {
                mLastUpdateDate = updatedTable.LastUpdateDate;
                OnPropertyChanged("LastUpdateDate");
            }
            if (mVerifyErrors != updatedTable.VerifyErrors)
            {
                mVerifyErrors = updatedTable.VerifyErrors;
                OnPropertyChanged("VerifyErrors");
            }
            if (mVerifyBadBlocks != updatedTable.VerifyBadBlocks)
            {
                mVerifyBadBlocks = updatedTable.VerifyBadBlocks;
                OnPropertyChanged("VerifyBadBlocks");
            }
            // The percentage is compared exactly, so every change in progress raises a notice.
            if (mPercentComplete != updatedTable.PercentComplete)
            {
                mPercentComplete = updatedTable.PercentComplete;
                OnPropertyChanged("PercentComplete");
            }
            if (mTotalSize != updatedTable.TotalSize)
            {
                mTotalSize = updatedTable.TotalSize;
                OnPropertyChanged("TotalSize");
            }
            // Status is computed from State alone, so this is the only branch that also raises
            // Status.
            if (mVolumeState != updatedTable.State)
            {
                mVolumeState = updatedTable.State;
                OnPropertyChanged("State");
                OnPropertyChanged("Status");
            }
            if (mRawVolumeState != updatedTable.RawVolumeState)
            {
                mRawVolumeState = updatedTable.RawVolumeState;
                OnPropertyChanged("RawVolumeState");
            }
            if (mStripSize != updatedTable.StripSize)
            {
                mStripSize = updatedTable.StripSize;
                OnPropertyChanged("StripSize");
            }
            if (mCacheState != updatedTable.CacheState)
            {
                mCacheState = updatedTable.CacheState;
                OnPropertyChanged("CacheState");
            }
            if (mSystemVolume != updatedTable.SystemVolume)
            {
                mSystemVolume = updatedTable.SystemVolume;
                OnPropertyChanged("SystemVolume");
            }
            if (mBusy != updatedTable.Busy)
            {
                mBusy = updatedTable.Busy;
                OnPropertyChanged("Busy");
            }
            if (mInitialized != updatedTable.Initialized)
            {
                mInitialized = updatedTable.Initialized;
                OnPropertyChanged("Initialized");
            }

            if (mPhysicalSectorSize != updatedTable.PhysicalSectorSize)
            {
                mPhysicalSectorSize = updatedTable.PhysicalSectorSize;
                OnPropertyChanged("PhysicalSectorSize");
            }

            if (mLogicalSectorSize != updatedTable.LogicalSectorSize)
            {
                mLogicalSectorSize = updatedTable.LogicalSectorSize;
                OnPropertyChanged("LogicalSectorSize");
            }

            if (mIrrtDetail != updatedTable.IrrtDetail)
            {
                mIrrtDetail = updatedTable.IrrtDetail;
                OnPropertyChanged("IrrtDetail");
            }

            if (mIsManualSync != updatedTable.IsManualSync)
            {
                mIsManualSync = updatedTable.IsManualSync;
                OnPropertyChanged("IsManualSync");
            }

            // IsNVCache, IsAccelerated and IsExtraSpaceVol are declared after the status helpers
            // further down this class.
            if (mIsNVCache != updatedTable.IsNVCache)
            {
                mIsNVCache = updatedTable.IsNVCache;
                OnPropertyChanged("IsNVCache");
            }

            if (mIsAccelerated != updatedTable.IsAccelerated)
            {
                mIsAccelerated = updatedTable.IsAccelerated;
                OnPropertyChanged("IsAccelerated");
            }

            if (mIsExtraSpaceVol != updatedTable.IsExtraSpaceVol)
            {
                mIsExtraSpaceVol = updatedTable.IsExtraSpaceVol;
                OnPropertyChanged("IsExtraSpaceVol");
            }

            if(mAccelModeChangePercentDone != updatedTable.AccelModeChangePercentDone)
            {
                mAccelModeChangePercentDone = updatedTable.AccelModeChangePercentDone;
                OnPropertyChanged("AccelModeChangePercentDone");
            }

            //Always set to the updated value, since acceleration change operations
            //might temporarily change acceleration mode to "off".  These two operations
            //should be done atomically.
            mAccelerationMode = updatedTable.AccelerationMode;
            // This notice is raised on every Update, whether or not the mode changed.
            OnPropertyChanged("AccelerationMode");
        }
        #region Public Properties

        /// <summary>
        /// Gets the overall state of the volume based on its many other properties.
        /// </summary>
        public StorageStatus Status
        {
            get
            {
                // The warning check runs before the error check. The two state lists share no
                // value now, but a state added to both would report Warning.
                StorageStatus status = StorageStatus.Normal;
                //if this volume is not in a normal state
                if (InWarningState())
                {
                    status = StorageStatus.Warning;
                }
                else if (InErrorState())
                {
                    status = StorageStatus.Error;
                }
                return status;
            }
        }
        #endregion


        /// <summary>
        /// Determines whether the current volume object is in a warning state.
        /// </summary>
        /// <returns>True if the volume is in a warning state, otherwise false.</returns>
        private bool InWarningState()
        {
            // Any state not listed here returns false. Such a state falls through to the error
            // check and otherwise reads as Normal.
            switch (State)
            {
                case VolumeState.Degraded:
                case VolumeState.Unverified:
                case VolumeState.Verify:
                case VolumeState.Initializing:
                case VolumeState.Rebuilding:
                case VolumeState.RebuildingMap:
                case VolumeState.Recovering:
                case VolumeState.Balancing:
                case VolumeState.Migrating:
                case VolumeState.GeneratingParity:
                case VolumeState.AsmFailed:
                case VolumeState.LockedStripe:
                case VolumeState.InitializingOnline:
                case VolumeState.OfflineDegraded:
                case VolumeState.EncryptLocked:
                case VolumeState.DecryptLocked:
                    return true;

            }
            return false;
        }

        /// <summary>
        /// Determines whether the current volume object is in an error state.
        /// </summary>
        /// <returns>True if the volume object is in an error state, otherwise false.</returns>
        private bool InErrorState()
        {
            // Only these four states give Error. A state in neither list gives Normal.
            switch (State)
            {
                case VolumeState.Failed:
                case VolumeState.Offline:
                case VolumeState.OfflineMissing:
                case VolumeState.UnknownMapState:
                    return true;

            }
            return false;
        }

        /// <summary>
        /// Gets or sets whether this volume is a NV Cache volume.
        /// </summary>
        public bool IsNVCache
        {
            get { return mIsNVCache; }
            set
            {
                CheckLock();
                mIsNVCache = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the volume is accelerated (is a cache or data volume).
        /// </summary>
        public bool IsAccelerated
        {
            get { return mIsAccelerated; }
            set
            {
                CheckLock();
                mIsAccelerated = value;
            }
        }

        /// <summary>
        /// Gets or sets whether this volume is an Extra Space volume.
        /// </summary>
        public bool IsExtraSpaceVol
        {
            get { return mIsExtraSpaceVol; }
            set
            {
                CheckLock();
                mIsExtraSpaceVol = value;
            }
        }
    }
}
