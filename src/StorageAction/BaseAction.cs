namespace IAStorUtil.StorageAction
{
    using System;

    /// <summary>
    /// Each action is a serializable request to the storage service. The handle names the target
    /// and is fixed at construction. [Serializable] is not inherited, so every new action class
    /// needs its own attribute.
    /// </summary>
    [Serializable]
    public sealed class ArrayDisableWriteCache : BaseAction
    {
        public ArrayDisableWriteCache(uint handle)
        {
            Handle = handle;
        }

        public uint Handle { get; private set; }
    }

    [Serializable]
    public sealed class ArrayEnableWriteCache : BaseAction
    {
        public ArrayEnableWriteCache(uint handle)
        {
            Handle = handle;
        }

        public uint Handle { get; private set; }
    }

    [Serializable]
    public sealed class DiskClaim : BaseAction
    {
        public DiskClaim(uint handle)
        {
            Handle = handle;
        }

        public uint Handle { get; private set; }
    }

    [Serializable]
    public sealed class DiskMarkAsFailed : BaseAction
    {
        public DiskMarkAsFailed(uint handle)
        {
            Handle = handle;
        }

        public uint Handle { get; private set; }
    }

    [Serializable]
    public sealed class DiskMarkAsNormal : BaseAction
    {
        public DiskMarkAsNormal(uint handle)
        {
            Handle = handle;
        }

        public uint Handle { get; private set; }
    }

    [Serializable]
    public sealed class DiskMarkAsSpare : BaseAction
    {
        public DiskMarkAsSpare(uint handle)
        {
            Handle = handle;
        }

        public uint Handle { get; private set; }
    }

    [Serializable]
    public sealed class DiskMarkOffline : BaseAction
    {
        public DiskMarkOffline(uint handle)
        {
            Handle = handle;
        }

        public uint Handle { get; private set; }
    }

    [Serializable]
    public sealed class DiskMarkOnline : BaseAction
    {
        public DiskMarkOnline(uint handle)
        {
            Handle = handle;
        }

        public uint Handle { get; private set; }
    }

    [Serializable]
    public sealed class DiskReset : BaseAction
    {
        public DiskReset(uint handle)
        {
            Handle = handle;
        }

        public uint Handle { get; private set; }
    }

    [Serializable]
    public sealed class DiskResetSmart : BaseAction
    {
        public DiskResetSmart(uint handle)
        {
            Handle = handle;
        }

        public uint Handle { get; private set; }
    }

    [Serializable]
    public sealed class DiskSetSmart : BaseAction
    {
        public DiskSetSmart(uint handle)
        {
            Handle = handle;
        }

        public uint Handle { get; private set; }
    }

    /// <summary>
    /// This is the base of every storage request. Error is serialized with each action, so its type
    /// must stay serializable along with every derived class.
    /// </summary>
    [Serializable]
    public abstract class BaseAction
    {
        /// <summary>
        /// Initializes a new instance of the BaseAction class.
        /// </summary>
        protected BaseAction()
        {
            // Error starts as NotExecuted, so an action that was never run can be told apart from
            // one that storage has answered.
            Error = SdiError.NotExecuted;
        }
     
        /// <summary>
        /// Gets or sets the error code returned from storage for the action.
        /// </summary>
        /// <value>
        /// The error code received from executing this action.
        /// </value>
        public SdiError Error { get; set; }
    }

    /// <summary>
    /// This action is used to unlock a single disk, or to validate the password only.
    /// </summary>
    [Serializable]
    public sealed class DiskUnlock : BaseAction
    {
        /// <summary>
        /// Initializes a new instance of the DiskUnlock class.
        /// </summary>
        /// <param name="handle">The disk to unlock.</param>
        /// <param name="password">The password to use to unlock the disk.</param>
        public DiskUnlock(uint handle, string password)
        {
            Handle = handle;
            Password = password;
        }

        public uint Handle { get; private set; }
        public string Password { get; private set; }
    }

    [Serializable]
    public sealed class SystemRefreshPartitionInfo : BaseAction
    {
        public SystemRefreshPartitionInfo()
        {
        }
    }

    [Serializable]
    public sealed class SystemRescan : BaseAction
    {
        public SystemRescan()
        {
        }
    }

    [Serializable]
    public sealed class SystemSetVolCacheSize : BaseAction
    {
        public SystemSetVolCacheSize(IAStorCommon.VolCacheSize newSize)
        {
            NewSize = newSize;
        }

        public IAStorCommon.VolCacheSize NewSize { get; private set; }
    }

    [Serializable]
    public sealed class VolumeAbortMigration : BaseAction
    {
        public VolumeAbortMigration(uint handle)
        {
            Handle = handle;
        }

        public uint Handle { get; private set; }
    }

    [Serializable]
    public sealed class VolumeCreate : BaseAction
    {
        /// <summary>
        /// NonSourceDisks is created here and has a private setter, so callers fill the collection
        /// in place and it is never null after construction.
        /// </summary>
        public VolumeCreate()
        {
            NonSourceDisks = new System.Collections.ObjectModel.Collection<uint>();
        }

        /// <summary>
        /// The disk paritipating in volume create that must be spanned across.
        /// </summary>
        public uint SourceDisk { get; set; }

        /// <summary>
        /// The collection of disks that must be included in the new volume. Note that
        /// the SourceDisk must not be included in this set.
        /// </summary>
        public System.Collections.ObjectModel.Collection<uint> NonSourceDisks { get; private set; }

        public string VolumeName { get; set; }
        public StorageCommon.StripSizeDomain StripSize { get; set; }

        /// <summary>
        /// Gets or sets the volume RAID type to be created.
        /// </summary>
        public StorageCommon.RaidLevelDomain RaidLevel { get; set; }

        /// <summary>
        /// Gets or sets the volume size, in megabytes (MB), to be created. 0 indicates the max size.
        /// </summary>
        public uint Size { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this volume create action should only be validated, and not created.
        /// </summary>
        public bool ValidateOnly { get; set; }
    }

    [Serializable]
    public sealed class VolumeDelete : BaseAction
    {
        public VolumeDelete(uint handle)
        {
            Handle = handle;
        }

        public uint Handle { get; private set; }
    }

    [Serializable]
    public sealed class VolumeInitParity : BaseAction
    {
        public VolumeInitParity(uint handle)
        {
            Handle = handle;
        }

        public uint Handle { get; private set; }
    }

    [Serializable]
    public sealed class VolumeIrrtBreak : BaseAction
    {
        public VolumeIrrtBreak(uint handle)
        {
            Handle = handle;
        }

        public uint Handle { get; private set; }
    }

    [Serializable]
    public sealed class VolumeIrrtCreate : BaseAction
    {
        /// <summary>
        /// Unlike VolumeCreate, this action starts with RaidLevel set to Raid1, the mirror a
        /// recovery volume is, and Size set to 0, which the Size doc defines as maximum size. A
        /// caller that sets neither sends a maximum-size Raid1 request.
        /// </summary>
        public VolumeIrrtCreate()
        {
            NonSourceDisks = new System.Collections.ObjectModel.Collection<uint>();
            RaidLevel = StorageCommon.RaidLevelDomain.Raid1;
            Size = 0;
        }

        /// <summary>
        /// The disk paritipating in volume create that must be spanned across.
        /// </summary>
        public uint SourceDisk { get; set; }

        /// <summary>
        /// The master disk to use in IRRT creation.
        /// </summary>
        public uint MasterDisk { get; set; }

        /// <summary>
        /// The collection of disks that must be included in the new volume. Note that
        /// the SourceDisk must not be included in this set.
        /// </summary>
        public System.Collections.ObjectModel.Collection<uint> NonSourceDisks { get; private set; }

        public string VolumeName { get; set; }
        public StorageCommon.StripSizeDomain StripSize { get; set; }

        /// <summary>
        /// Gets or sets the volume RAID type to be created.
        /// </summary>
        public StorageCommon.RaidLevelDomain RaidLevel { get; set; }

        /// <summary>
        /// Gets or sets the volume size, in megabytes (MB), to be created. 0 indicates the max size.
        /// </summary>
        public uint Size { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this volume create action should only be validated, and not created.
        /// </summary>
        public bool ValidateOnly { get; set; }

        public bool ManualSyncMode { get; set; }
    }

    [Serializable]
    public sealed class VolumeIrrtSwapDisks : BaseAction
    {
        public VolumeIrrtSwapDisks(uint handle)
        {
            Handle = handle;
        }

        public uint Handle { get; private set; }
    }

    [Serializable]
    public sealed class VolumeIrrtSync : BaseAction
    {
        public VolumeIrrtSync(uint handle)
        {
            Handle = handle;
        }

        public uint Handle { get; private set; }
    }

    [Serializable]
    public sealed class VolumeIrrtToggleManualSync : BaseAction
    {
        public VolumeIrrtToggleManualSync(uint handle)
        {
            Handle = handle;
        }

        public uint Handle { get; private set; }
    }

    [Serializable]
    public sealed class VolumeModify : BaseAction
    {
        /// <summary>
        /// The constructor leaves Size at 0, which is neither the no-modify marker nor the maximum
        /// marker. Callers must pick one of the setters below or assign a size explicitly.
        /// </summary>
        public VolumeModify()
        {
            NonSourceDisks = new System.Collections.ObjectModel.Collection<uint>();
        }

        /// <summary>
        /// Gets or sets the disk that participates in all volumes.
        /// </summary>
        public uint Source { get; set; }

        /// <summary>
        /// Gets the list of disks beyond the source that should be included in the modify.
        /// </summary>
        public System.Collections.ObjectModel.Collection<uint> NonSourceDisks { get; private set; }

        /// <summary>
        /// Gets or sets the new volume name to use for the volume modify. To not modify the name, leave this property null, or empty string.
        /// </summary>
        public string VolumeName { get; set; }

        /// <summary>
        /// Gets or sets the new strip size to use for the volume. To not modify the strip size, leave this property set to StripSizeDomain::StripUnknown.
        /// </summary>
        public StorageCommon.StripSizeDomain StripSize { get; set; }

        /// <summary>
        /// Gets or sets the new RAID level to use for the volume. To not modify the RAID level, leave this property set to RaidLevelDomain::RaidUnknown.
        /// </summary>
        public StorageCommon.RaidLevelDomain RaidLevel { get; set; }

        /// <summary>
        /// Gets or sets the new size of the volume. To not modify the current size use SetSizeToNoModify(), to specify the max size use SetSizeToMaximum().
        /// </summary>
        public uint Size { get; set; }

        /// <summary>
        /// Set this action to not affect the size of the volume.
        /// </summary>
        public void SetSizeToNoModify()
        {
            // 0xFFFFFFFF (uint.MaxValue) marks the size as unchanged. Any later assignment to Size
            // replaces this marker.
            Size = 0xFFFFFFFF;
        }

        public void SetValidateExpansion()
        {
            // This is a distinct marker, one below the no-modify value, and it is paired with
            // ValidateOnly so the expansion is only checked. Calling another size setter
            // afterwards changes Size but leaves ValidateOnly set to true.
            Size = 0xFFFFFFFE;
            ValidateOnly = true;
        }

        /// <summary>
        /// Set this action to expand the volume to it's maximum size.
        /// </summary>
        public void SetSizeToMaximum()
        {
            // This fixed value is the maximum-size marker. Unlike VolumeCreate and
            // VolumeIrrtCreate, a Size of 0 does not mean maximum here.
            Size = 134217727;
        }

        public bool ValidateOnly { get; set; }

        public bool ManualSyncMode { get; set; }
    }

    [Serializable]
    public sealed class VolumeRebuild : BaseAction
    {
        public VolumeRebuild(uint volumeHandle, uint diskHandle)
        {
            // The volume handle comes first, then the disk handle. Both are uint, so swapped
            // arguments compile without error.
            VolumeHandle = volumeHandle;
            DiskHandle = diskHandle;
        }

        public uint VolumeHandle { get; private set; }
        public uint DiskHandle { get; private set; }
    }

    [Serializable]
    public sealed class VolumeRecover : BaseAction
    {
        public VolumeRecover(uint handle)
        {
            Handle = handle;
        }

        public uint Handle { get; private set; }
    }

    [Serializable]
    public sealed class VolumeSetCachePolicy : BaseAction
    {
        public VolumeSetCachePolicy(uint handle, CacheReadPolicy readPolicy, CacheWritePolicy writePolicy)
        {
            // The read and write policies are always sent together in one action.
            Handle = handle;
            ReadPolicy = readPolicy;
            WritePolicy = writePolicy;
        }

        public uint Handle { get; private set; }
        public CacheReadPolicy ReadPolicy { get; private set; }
        public CacheWritePolicy WritePolicy { get; private set; }
    }

    [Serializable]
    public sealed class VolumeSetCoalescerPolicy : BaseAction
    {
        public VolumeSetCoalescerPolicy(uint handle, bool readPolicyEnable, bool writePolicyEnable)
        {
            Handle = handle;
            ReadPolicyEnable = readPolicyEnable;
            WritePolicyEnable = writePolicyEnable;
        }

        public uint Handle { get; private set; }
        public bool ReadPolicyEnable { get; private set; }
        public bool WritePolicyEnable { get; private set; }
    }

    [Serializable]
    public sealed class VolumeIrrtToggleMountPartner : BaseAction
    {
        public VolumeIrrtToggleMountPartner(uint handle)
        {
            Handle = handle;
        }

        public uint Handle { get; private set; }
    }

    [Serializable]
    public sealed class VolumeVerifyParity : BaseAction
    {
        public VolumeVerifyParity(uint handle, bool repair)
        {
            Handle = handle;
            Repair = repair;
        }

        public uint Handle { get; private set; }
        public bool Repair { get; private set; }
    }
}
