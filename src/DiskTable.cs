using System;
using System.Runtime.Versioning;
using System.Xml.Serialization;
using IAStorUtil.Remoting;
using IAStorUtil.Events;

namespace IAStorUtil
{
    /// <summary>
    /// Representation of a hard disk in a RAID setup, including SATA ports.
    /// </summary>
    [Serializable]
    public class DiskTable : BaseTable
    {
        /// <summary>
        /// Every setter below calls CheckLock before it stores a value. Update assigns these fields
        /// directly, so it never calls CheckLock.
        /// </summary>
        private uint mArrayId;
        private uint mPortId;
        private uint mControllerId;
        private string mSerialNo;
        private string mAltSerialNo;
        private string mDiskModel;
        private string mFirmwareVersion;
        private DiskState mState;
        private DiskUsage mUsage;
        private RawDiskState mRawState;
        private RawDiskUsage mRawUsage;
        private uint mTotalMb;
        private bool mWriteCacheEnabled;
        private bool mAtapiDevice;
        private bool mSystemDisk;
        private bool mNcqSupport;
        private bool mMasterDisk;
        private bool mIsSsd;
        private uint mDiskIndex;
        private uint mCurrentSpeed;
        private uint mNcqDepth;
        private uint mPhysSectorSize;
        private uint mLogSectorSize;
        private DiskEncryptionState mEncryptState;
        private bool mEncryptStateChanging;
        private DiskLockSecurity mLockSecuritySettings;
        private bool mPasswordLimitReached;
        private PartitionType mDiskPartitionType;
        private bool mHasPartition;
        private bool mHasSpaceForMetadata;
        private bool mIsAccelerated;
        private double mAccelModeChangePercentDone;
        private NVCacheMode mAccelerationMode;
        private UInt64 mSizeInBytes;
        private UInt64 mUsedPartitionSpaceInMb;

        #region Public Properties

        /// <summary>
        /// Gets or sets the array to which this disk corresponds.
        /// </summary>
        public uint ArrayId
        {
            get
            {
                return mArrayId;
            }
            set
            {
                // CheckLock runs before the assignment, so if it throws, the field keeps its
                // previous value.
                CheckLock();
                mArrayId = value;
            }
        }

        /// <summary>
        /// Gets or sets the ID (zero-based value) corresponding to the SATA port to which
        /// this disk is connected.
        /// </summary>
        public uint PortId
        {
            get
            {
                return mPortId;
            }
            set
            {
                CheckLock();
                mPortId = value;
            }
        }

        /// <summary>
        /// Gets or sets the Controller to which this disk corresponds.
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
        /// Gets or sets the serial number (or serial number + model number) of the
        /// hard drive, as reported by the BIOS.
        /// </summary>
        public string SerialNo
        {
            get { return mSerialNo; }
            set
            {
                CheckLock();
                mSerialNo = value;
            }
        }

        /// <summary>
        /// Gets or sets an alternate serial number. This alternate serial number may be
        /// a concatenation of the drive vendor's serial number and model number.
        /// </summary>
        public string AltSerialNo
        {
            get { return mAltSerialNo; }
            set
            {
                CheckLock();
                mAltSerialNo = value;
            }
        }

        /// <summary>
        /// Gets or sets the model number of the hard drive.
        /// </summary>
        public string DiskModel
        {
            get { return mDiskModel; }
            set
            {
                CheckLock();
                mDiskModel = value;
            }
        }

        /// <summary>
        /// Gets or sets the firmware version reported by the disk itself.
        /// </summary>
        public string FirmwareVersion
        {
            get { return mFirmwareVersion; }
            set
            {
                CheckLock();
                mFirmwareVersion = value;
            }
        }

        /// <summary>
        /// Gets or sets the current state of this disk.
        /// </summary>
        public DiskState State
        {
            get
            {
                return mState;
            }
            set
            {
                CheckLock();
                mState = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the disk can be used, and for what purpose.
        /// </summary>
        public DiskUsage Usage
        {
            get { return mUsage; }
            set
            {
                CheckLock();
                mUsage = value;
            }
        }

        /// <summary>
        /// Gets or sets the Raw state of this disk.
        /// </summary>
        public RawDiskState RawState
        {
            get { return mRawState; }
            set
            {
                CheckLock();
                mRawState = value;
            }
        }

        /// <summary>
        /// Gets or sets Raw usage of this disk.
        /// </summary>
        public RawDiskUsage RawUsage
        {
            get { return mRawUsage; }
            set
            {
                CheckLock();
                mRawUsage = value;
            }
        }

        /// <summary>
        /// Gets or sets the total capacity of the hard drive in megabytes.
        /// </summary>
        public uint TotalMB
        {
            get
            {
                return mTotalMb;
            }
            set
            {
                CheckLock();
                mTotalMb = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the drive's cache is enabled.
        /// </summary>
        public bool WriteCacheEnabled
        {
            get
            {
                return mWriteCacheEnabled;
            }
            set
            {
                CheckLock();
                mWriteCacheEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the hard drive is an ATAPI device.
        /// </summary>
        public bool AtapiDevice
        {
            get
            {
                return mAtapiDevice;
            }
            set
            {
                CheckLock();
                mAtapiDevice = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the hard drive is a system disk.
        /// </summary>
        public bool SystemDisk
        {
            get { return mSystemDisk; }
            set
            {
                CheckLock();
                mSystemDisk = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the hard drive supports NCQ.
        /// </summary>
        public bool NcqSupport
        {
            get { return mNcqSupport; }
            set
            {
                CheckLock();
                mNcqSupport = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the hard drive is a master disk.
        /// </summary>
        public bool MasterDisk
        {
            get { return mMasterDisk; }
            set
            {
                CheckLock();
                mMasterDisk = value;
            }
        }

        /// <summary>
        /// Gets or sets the index of the disk set by the metadata module.
        /// </summary>
        public uint DiskIndex
        {
            get { return mDiskIndex; }
            set
            {
                CheckLock();
                mDiskIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets current transfer speed of the drive in megabytes.
        /// </summary>
        public uint CurrentSpeed
        {
            get { return mCurrentSpeed; }
            set
            {
                CheckLock();
                mCurrentSpeed = value;
            }
        }

        /// <summary>
        /// Gets or sets the queue depth of the NCQ device.
        /// </summary>
        public uint NcqDepth
        {
            get { return mNcqDepth; }
            set
            {
                CheckLock();
                mNcqDepth = value;
            }
        }

        /// <summary>
        /// Gets or sets the size, in bytes, of a physical sector on the drive.
        /// This value is 0 if the drive is a SATA drive.
        /// </summary>
        public uint PhysSectorSize
        {
            get { return mPhysSectorSize; }
            set
            {
                CheckLock();
                mPhysSectorSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the size, in bytes, of a logical sector on the drive.
        /// </summary>
        public uint LogSectorSize
        {
            get { return mLogSectorSize; }
            set
            {
                CheckLock();
                mLogSectorSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the encryption state of the disk.
        /// </summary>
        public DiskEncryptionState EncryptState
        {
            get { return mEncryptState; }
            set
            {
                CheckLock();
                mEncryptState = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the drive is in a process of encrypting/decrypting.
        /// </summary>
        public bool EncryptStateChanging
        {
            get { return mEncryptStateChanging; }
            set
            {
                CheckLock();
                mEncryptStateChanging = value;
            }
        }

        /// <summary>
        /// Gets or sets the lock security settings on this disk.
        /// </summary>
        public DiskLockSecurity LockSecuritySettings
        {
            get
            {
                return mLockSecuritySettings;
            }
            set
            {
                CheckLock();
                mLockSecuritySettings = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the password entry limit has been reached.
        /// </summary>
        public bool PasswordLimitReached
        {
            get { return mPasswordLimitReached; }
            set
            {
                CheckLock();
                mPasswordLimitReached = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the disk is a Solid State Drive (SSD).
        /// </summary>
        public bool IsSsd
        {
            get { return mIsSsd; }
            set
            {
                CheckLock();
                mIsSsd = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of partition table on the disk.
        /// </summary>
        public PartitionType DiskPartitionType
        {
            get { return mDiskPartitionType; }
            set
            {
                CheckLock();
                mDiskPartitionType = value;
            }
        }

        /// <summary>
        /// Gets or sets whether there's enough space to store the RSTe
        /// metadata on the disk.
        /// </summary>
        public bool HasSpaceForMetadata
        {
            get { return mHasSpaceForMetadata; }
            set
            {
                CheckLock();
                mHasSpaceForMetadata = value;
            }
        }

        /// <summary>
        /// Gets or sets whether there's a partition on the disk.
        /// </summary>
        public bool HasPartition
        {
            get { return mHasPartition; }
            set
            {
                CheckLock();
                mHasPartition = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the disk is accelerated (is a cache drive).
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
        /// Gets or sets the size, in bytes, of the disk.
        /// </summary>
        public UInt64 SizeInBytes
        {
            get { return mSizeInBytes; }
            set
            {
                CheckLock();
                mSizeInBytes = value;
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

        /// <summary>
        /// Gets or sets the size, in megabytes, of space used by partitions on this disk.
        /// </summary>
        public UInt64 UsedPartitionSpaceInMB
        {
            get { return mUsedPartitionSpaceInMb; }
            set
            {
                CheckLock();
                mUsedPartitionSpaceInMb = value;
            }
        }
        #endregion


        /// <summary>
        /// Copies the values of the changed object properties to this disk.
        /// </summary>
        /// <param name="updatedTable">The disk containing updated values.</param>
        public void Update(DiskTable updatedTable)
        {
            // Each value is copied only when it differs from the current one, and that copy raises
            // one notice named after the property. When nothing differs, no notice is raised. A
            // null updatedTable throws at this first comparison.
            if (mArrayId != updatedTable.ArrayId)
            {
                mArrayId = updatedTable.ArrayId;
                OnPropertyChanged("ArrayId");
            }
            if (mPortId != updatedTable.PortId)
            {
                mPortId = updatedTable.PortId;
                OnPropertyChanged("PortId");
            }
            if (mControllerId != updatedTable.ControllerId)
            {
                mControllerId = updatedTable.ControllerId;
                OnPropertyChanged("ControllerId");
            }
            // Strings are compared by value with ==. Two nulls count as equal, but null and an
            // empty string differ and raise a notice.
            if (mSerialNo != updatedTable.SerialNo)
            {
                mSerialNo = updatedTable.SerialNo;
                OnPropertyChanged("SerialNo");
            }
            if (mAltSerialNo != updatedTable.AltSerialNo)
            {
                mAltSerialNo = updatedTable.AltSerialNo;
                OnPropertyChanged("AltSerialNo");
            }
            if (mDiskModel != updatedTable.DiskModel)
            {
                mDiskModel = updatedTable.DiskModel;
                OnPropertyChanged("DiskModel");
            }
            if (mFirmwareVersion != updatedTable.FirmwareVersion)
            {
                mFirmwareVersion = updatedTable.FirmwareVersion;
                OnPropertyChanged("FirmwareVersion");
            }
            // Status is computed from State and Usage, so a change to either one also raises a
            // Status notice. Any new field that Status reads needs the same extra notice here.
            if (mState != updatedTable.State)
            {
                mState = updatedTable.State;
                OnPropertyChanged("State");
                OnPropertyChanged("Status");
            }
            // Usage decides the Offline and Normal cases of Status, so it raises Status as well as
            // Usage.
            if (mUsage != updatedTable.Usage)
            {
                mUsage = updatedTable.Usage;
                OnPropertyChanged("Usage");
                OnPropertyChanged("Status");
            }
            if (mRawState != updatedTable.RawState)
            {
                mRawState = updatedTable.RawState;
                OnPropertyChanged("RawState");
            }
            if (mRawUsage != updatedTable.RawUsage)
            {
                mRawUsage = updatedTable.RawUsage;
                OnPropertyChanged("RawUsage");
            }
            if (mTotalMb != updatedTable.TotalMB)
            {
                mTotalMb = updatedTable.TotalMB;
                OnPropertyChanged("TotalMB");
            }
            if (mWriteCacheEnabled != updatedTable.WriteCacheEnabled)
            {
                mWriteCacheEnabled = updatedTable.WriteCacheEnabled;
                OnPropertyChanged("WriteCacheEnabled");
            }
            if (mAtapiDevice != updatedTable.AtapiDevice)
            {
                mAtapiDevice = updatedTable.AtapiDevice;
                OnPropertyChanged("AtapiDevice");
            }
            if (mSystemDisk != updatedTable.SystemDisk)
            {
                mSystemDisk = updatedTable.SystemDisk;
                OnPropertyChanged("SystemDisk");
            }
            if (mNcqSupport != updatedTable.NcqSupport)
            {
                mNcqSupport = updatedTable.NcqSupport;
                OnPropertyChanged("NcqSupport");
            }
            if (mMasterDisk != updatedTable.MasterDisk)
            {
                mMasterDisk = updatedTable.MasterDisk;
                OnPropertyChanged("MasterDisk");
            }
            if (mDiskIndex != updatedTable.DiskIndex)
            {
                mDiskIndex = updatedTable.DiskIndex;
                OnPropertyChanged("DiskIndex");
            }
            if (mCurrentSpeed != updatedTable.CurrentSpeed)
            {
                mCurrentSpeed = updatedTable.CurrentSpeed;
                OnPropertyChanged("CurrentSpeed");
            }
            if (mNcqDepth != updatedTable.NcqDepth)
            {
                mNcqDepth = updatedTable.NcqDepth;
                OnPropertyChanged("NcqDepth");
            }
            if (mPhysSectorSize != updatedTable.PhysSectorSize)
            {
                mPhysSectorSize = updatedTable.PhysSectorSize;
                OnPropertyChanged("PhysSectorSize");
            }
            if (mLogSectorSize != updatedTable.LogSectorSize)
            {
                mLogSectorSize = updatedTable.LogSectorSize;
                OnPropertyChanged("LogSectorSize");
            }
            if (mEncryptState != updatedTable.EncryptState)
            {
                mEncryptState = updatedTable.EncryptState;
                OnPropertyChanged("EncryptState");
            }
            if (mEncryptStateChanging != updatedTable.EncryptStateChanging)
            {
                mEncryptStateChanging = updatedTable.EncryptStateChanging;
                OnPropertyChanged("EncryptStateChanging");
            }
            if (mLockSecuritySettings != updatedTable.LockSecuritySettings)
            {
                mLockSecuritySettings = updatedTable.LockSecuritySettings;
                OnPropertyChanged("LockSecuritySettings");
            }
            if (mPasswordLimitReached != updatedTable.PasswordLimitReached)
            {
                mPasswordLimitReached = updatedTable.PasswordLimitReached;
                OnPropertyChanged("PasswordLimitReached");
            }
            if (mIsSsd != updatedTable.IsSsd)
            {
                mIsSsd = updatedTable.IsSsd;
                OnPropertyChanged("IsSsd");
            }
            if (mIsAccelerated != updatedTable.IsAccelerated)
            {
                mIsAccelerated = updatedTable.IsAccelerated;
                OnPropertyChanged("IsAccelerated");
            }
            if (mDiskPartitionType != updatedTable.DiskPartitionType)
            {
                mDiskPartitionType = updatedTable.DiskPartitionType;
                OnPropertyChanged("DiskPartitionType");
            }

            if (mHasPartition != updatedTable.HasPartition)
            {
                mHasPartition = updatedTable.HasPartition;
                OnPropertyChanged("HasPartition");
            }

            if (mHasSpaceForMetadata != updatedTable.HasSpaceForMetadata)
            {
                mHasSpaceForMetadata = updatedTable.HasSpaceForMetadata;
                OnPropertyChanged("HasSpaceForMetadata");
            }

            if (mSizeInBytes != updatedTable.SizeInBytes)
            {
                mSizeInBytes = updatedTable.SizeInBytes;
                OnPropertyChanged("SizeInBytes");
            }
            // The doubles are compared exactly, so any change in progress, however small, raises a
            // notice.
            if (mAccelModeChangePercentDone != updatedTable.AccelModeChangePercentDone)
            {
                mAccelModeChangePercentDone = updatedTable.AccelModeChangePercentDone;
                OnPropertyChanged("AccelModeChangePercentDone");
            }
            if(mUsedPartitionSpaceInMb != updatedTable.UsedPartitionSpaceInMB)
            {
                mUsedPartitionSpaceInMb = updatedTable.UsedPartitionSpaceInMB;
                OnPropertyChanged("UsedPartitionSpaceInMB");
            }
            //Always set to the updated value, since acceleration change operations
            //might temporarily change acceleration mode to "off".  These two operations
            //should be done atomically.
            mAccelerationMode = updatedTable.AccelerationMode;
            // This notice is raised on every Update, even when the mode has not changed, so
            // listeners see AccelerationMode on each refresh.
            OnPropertyChanged("AccelerationMode");
        }
        #region Public Properties

        /// <summary>
        /// Gets the overall state of the disk based on many of its other properties.
        /// </summary>
        public StorageStatus Status
        {
            get
            {
                // The status starts as Normal. Any DiskState not named in the switch leaves it
                // Normal.
                StorageStatus status = StorageStatus.Normal;
                switch (State)
                {
                    case DiskState.Failed:
                        status = StorageStatus.Error; //bad disk
                        break;

                    case DiskState.Offline:
                        // An Offline disk is Normal only while its Usage is neither None nor
                        // OfflineArray. For example, Offline with Usage None gives Warning.
                        if (Usage != DiskUsage.None && Usage != DiskUsage.OfflineArray)
                        {
                            break;  //normal case
                        }
                        else
                        {
                            status = StorageStatus.Warning;
                            break;
                        }

                    case DiskState.SmartEventTriggered:
                    case DiskState.ConfigIsUprev:
                    case DiskState.Missing:
                    case DiskState.Formatting:
                        status = StorageStatus.Warning;
                        break;

                    case DiskState.Normal:
                        // A disk in the Normal state that has Usage None is reported as Warning,
                        // not Normal.
                        if (Usage != DiskUsage.None)
                        {
                            break;  //normal case
                        }
                        else
                        {
                            status = StorageStatus.Warning; //disk is up but RST doesn't known anything about it
                            break;
                        }
                }

                return status;
            }
        }
        #endregion


        /// <summary>
        /// Determines whether a Disk object is equal to the current Disk object.
        /// </summary>
        /// <param name="disk">Disk object to compare with the current Disk object.</param>
        /// <returns>True if the specified Disk is equal to the current Disk; otherwise false.</returns>
        public bool Equals(DiskTable disk)
        {
            // A null disk is never equal to this one.
            if (null == disk)
            {
                return false;
            }
            // Equality is by Id alone. Two readings of the same disk with different property
            // values still count as equal.
            return (this.Id == disk.Id);
        }
    }
}
