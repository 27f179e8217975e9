using System;
using System.Linq;

namespace IAStorUtil
{
    /// <summary>
    /// States the particular NvmTable can be found in
    /// </summary>
    public enum NvmCachedTableType
    {
        None,
        VolumeTable,
        DiskTable
    }

    /// <summary>
    /// Specifies the health of a NVMe device
    /// </summary>
    public enum NvmHealth
    {
        /// <summary>
        /// NvmHealth is normal or in transition to/from this state
        /// </summary>
        Healthy,

        /// <summary>
        /// NvmHealth is currently failing but SSD can still be used
        /// </summary>
        Failing,

        /// <summary>
        /// NvmHealth has failed.  The SSD can't be used.
        /// </summary>
        Failed,
    }

    /// <summary>
    /// Values are powers of two, but the shown code only ever compares a state against single
    /// values, never as combined flags.
    /// </summary>
    public enum NvmState
    {
        /// <summary>
        /// Non-caching state
        /// </summary>
        None = 0,

        /// <summary>
        /// Off state
        /// </summary>
        Off = 1,

        /// <summary>
        /// Safe caching state
        /// </summary>
        Safe = 2,

        /// <summary>
        /// Performance caching state
        /// </summary>
        Performance = 4,

        /// <summary>
        /// IRST started while Safe hot plugged the device
        /// </summary>
        SafeHotPlugged = 8,

        /// <summary>
        /// IRST started while Performance hot-plugged the device
        /// </summary>
        PerformanceHotPlugged = 16,

        /// <summary>
        /// IRST started while Performance hot plugged a different device
        /// </summary>
        PerformanceChanged = 32,

        /// <summary>
        /// Transitioning from Performance to Off
        /// </summary>
        TransitioningPerfToOff = 64,

        /// <summary>
        /// Transitioning from Performance to Safe
        /// </summary>
        TransitioningPerfToSafe = 128,
    }


    /// <summary>
    /// NVM Table defines the Non-volatile storage (SSD) device parameters and all other
    /// associated parameters with the device
    /// </summary>
    [Serializable]
    public class NvmTable : BaseTable
    {
        /// <summary>
        /// Backing fields let Update assign directly and raise change notices, instead of going
        /// through the locked setters.
        /// </summary>
        private string mSerialNo;
        private string mPartNo;
        private string mVolumeName;

        private NvmHealth mHealth;
        private NvmState mState;

        private bool mFlashPresent;
        private bool mMissingVolume;

        private uint mFlashSizeMB;

        private uint mAssociatedDeviceId;

        public string SerialNo
        {
            get { return mSerialNo; }
            set
            {
                // Every setter calls CheckLock first, so an assignment goes through that check
                // before the field changes.
                CheckLock();
                mSerialNo = value;
            }
        }

        public string PartNo
        {
            get { return mPartNo; }
            set
            {
                CheckLock();
                mPartNo = value;
            }
        }

        public string VolumeName
        {
            get { return mVolumeName; }
            set
            {
                CheckLock();
                mVolumeName = value;
            }
        }

        /// <summary>
        /// True only while moving out of Performance; any other state, including hot-plug states,
        /// reads as not busy.
        /// </summary>
        public bool Busy
        {
            get
            {
                if (State == NvmState.TransitioningPerfToOff ||
                    State == NvmState.TransitioningPerfToSafe)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Health of the device
        /// </summary>
        public NvmHealth Health
        {
            get { return mHealth; }
            set
            {
                CheckLock();
                mHealth = value;
            }
        }

        /// <summary>
        /// Current state of the device
        /// </summary>
        public NvmState State
        {
            get { return mState; }
            set
            {
                CheckLock();
                mState = value;
            }
        }

        /// <summary>
        /// Indicates if the SSD is physically plugged in.
        /// </summary>
        public bool FlashPresent
        {
            get { return mFlashPresent; }
            set
            {
                CheckLock();
                mFlashPresent = value;
            }
        }

        /// <summary>
        /// Indicates if the SSD is missing the volume
        /// </summary>
        public bool MissingVolume
        {
            get { return mMissingVolume; }
            set
            {
                CheckLock();
                mMissingVolume = value;
            }
        }

        /// <summary>
        /// Size of the SSD over-provisioned space in megabytes
        /// </summary>
        public uint FlashSizeMB
        {
            get { return mFlashSizeMB; }
            set
            {
                CheckLock();
                mFlashSizeMB = value;
            }
        }

        public uint AssociatedDeviceId
        {
            get { return mAssociatedDeviceId; }
            set
            {
                CheckLock();
                mAssociatedDeviceId = value;
            }
        }


        /// <summary>
        /// Copies each field from another record and raises a notice only for fields whose value
        /// differs, so an identical table raises nothing.
        /// </summary>
        public void Update(NvmTable updatedTable)
        {
            // String compare is by value; null to null counts as unchanged, null to a value counts
            // as a change.
            if (mSerialNo != updatedTable.SerialNo)
            {
                mSerialNo = updatedTable.SerialNo;
                OnPropertyChanged("SerialNo");
            }

            if (mPartNo != updatedTable.PartNo)
            {
                mPartNo = updatedTable.PartNo;
                OnPropertyChanged("PartNo");
            }

            if (mVolumeName != updatedTable.VolumeName)
            {
                mVolumeName = updatedTable.VolumeName;
                OnPropertyChanged("VolumeName");
            }

            if (mHealth != updatedTable.Health)
            {
                mHealth = updatedTable.Health;
                OnPropertyChanged("Health");
            }

            // State changes are reported here, but Busy and Status depend on it and get no notice
            // of their own.
            if (mState != updatedTable.State)
            {
                mState = updatedTable.State;
                OnPropertyChanged("State");
            }

            if (mFlashPresent != updatedTable.FlashPresent)
            {
                mFlashPresent = updatedTable.FlashPresent;
                OnPropertyChanged("FlashPresent");
            }

            if (mMissingVolume != updatedTable.MissingVolume)
            {
                mMissingVolume = updatedTable.MissingVolume;
                OnPropertyChanged("MissingVolume");
            }

            if (mFlashSizeMB != updatedTable.FlashSizeMB)
            {
                mFlashSizeMB = updatedTable.FlashSizeMB;
                OnPropertyChanged("FlashSizeMB");
            }

            // A null argument throws on the first field read, before anything is copied.
            if (mAssociatedDeviceId != updatedTable.AssociatedDeviceId)
            {
                mAssociatedDeviceId = updatedTable.AssociatedDeviceId;
                OnPropertyChanged("AssociatedDeviceId");
            }
        }


        #region IBaseTable Members

        /// <summary>
        /// Provides a combined status of the overall fitness of the SSD for use in caching the hard drive.
        /// If anything is not optimal about the cache's configuration, return Warning,
        /// else, return Normal.
        /// </summary>
        public StorageStatus Status
        {
            // Failed and Failing both give Warning, even though only Failing leaves the device
            // usable.
            get
            {
                StorageStatus status;

                // tests for every condition
                if (Health == NvmHealth.Failed)
                    status = StorageStatus.Warning;
                else if (Health == NvmHealth.Failing)
                    status = StorageStatus.Warning;
                else if ((MissingVolume) || (State == NvmState.PerformanceChanged ||
                                            State == NvmState.PerformanceHotPlugged ||
                                            State == NvmState.SafeHotPlugged))
                {
                    status = StorageStatus.Warning;
                }
                else
                    status = StorageStatus.Normal;

                return status;
            }
        }

        #endregion
    }
}
