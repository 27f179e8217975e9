namespace IAStorUtil
{
    /// <summary>
    /// Overall health of a table or of the whole system, rising with seriousness.
    /// </summary>
    public enum StorageStatus
    {
        Normal,
        Warning,
        Error
    }

    /// <summary>
    /// States a disk can be found in.
    /// </summary>
    public enum DiskState
    {
        Normal,
        Failed,
        Offline,
        SmartEventTriggered,
        ConfigIsUprev,
        Missing,
        Formatting,
        Locked
    }

    /// <summary>
    /// What a disk is used for; None means the service knows nothing of it.
    /// </summary>
    public enum DiskUsage
    {
        None,
        OfflineArray,
        Unknown,
        PassThru
    }

    /// <summary>
    /// States a volume can be found in; Normal is the state the others depart from.
    /// </summary>
    public enum VolumeState
    {
        Normal,
        Locked,
        Rebuilding,
        Verifying,
        VerifyAndFixing,
        GeneralMigration,
        UnknownMigrationType,
        DiskReplace,
        Initializing,
        ManualSyncing,
        Syncing,
        ManualReverseSyncing,
        ReverseSyncing,
        Degraded,
        Failed,
        NonRedundantVolumeFailedDisk,
        ManualNoBackup,
        RecoveryNotPresentNoBackup,
        ManualRecoveryNotPresentNoBackup,
        RecoveryInUseMasterNotPresentNoBackup,
        ManualRecoveryInUseNoBackup,
        ManualRecoveryInUseMasterNotPresentNoBackup,
        ManualRecoveryInUseMasterFailed,
        RecoveryInUseMasterFailed,
        RecoveryFailed,
        ManualRecoveryFailed,
        Unverified,
        Verify,
        RebuildingMap,
        Recovering,
        Balancing,
        Migrating,
        GeneratingParity,
        AsmFailed,
        LockedStripe,
        InitializingOnline,
        OfflineDegraded,
        EncryptLocked,
        DecryptLocked,
        Offline,
        OfflineMissing,
        UnknownMapState
    }

    /// <summary>
    /// Acceleration mode of a cache, or the change between two modes under way.
    /// </summary>
    public enum NVCacheMode
    {
        NVCacheModeUnknown,
        NVCacheModeOff,
        NVCacheModeSafe,
        NVCacheModePerformance,
        NVCacheModeOffToSafe,
        NVCacheModeOffToPerformance,
        NVCacheModePerformanceToOff,
        NVCacheModePerformanceToSafe
    }

    /// <summary>
    /// Health of a cache device; Healthy is neither failing nor failed.
    /// </summary>
    public enum NVCacheHealth
    {
        Healthy,
        Failing,
        Failed,
        Removed
    }

    /// <summary>
    /// RAID levels a volume can have.
    /// </summary>
    public enum RaidType
    {
        Unknown,
        Raid0,
        Raid1,
        Raid1E,
        Raid5,
        Raid10,
        RaidSdr0,
        Irrt
    }

    /// <summary>
    /// Raw disk state as the service reports it. Nothing reads it; it is carried with the table.
    /// </summary>
    public enum RawDiskState
    {
        Unknown
    }

    /// <summary>
    /// Raw disk usage as the service reports it. Nothing reads it; it is carried with the table.
    /// </summary>
    public enum RawDiskUsage
    {
        Unknown
    }

    /// <summary>
    /// Encryption state of a disk. Nothing reads it; it is carried with the table.
    /// </summary>
    public enum DiskEncryptionState
    {
        Unknown
    }

    /// <summary>
    /// Lock security settings of a disk. Nothing reads it; it is carried with the table.
    /// </summary>
    public enum DiskLockSecurity
    {
        Unknown
    }

    /// <summary>
    /// Partition type of a disk. Nothing reads it; it is carried with the table.
    /// </summary>
    public enum PartitionType
    {
        Unknown
    }

    /// <summary>
    /// Raw array state as the service reports it. Nothing reads it; it is carried with the table.
    /// </summary>
    public enum RawArrayState
    {
        Unknown
    }

    /// <summary>
    /// Encryption state of an array. Nothing reads it; it is carried with the table.
    /// </summary>
    public enum ArrayEncryptionState
    {
        Unknown
    }

    /// <summary>
    /// Raw volume state as the service reports it. Nothing reads it; it is carried with the table.
    /// </summary>
    public enum RawVolumeState
    {
        Unknown
    }

    /// <summary>
    /// Cache state of a volume. Nothing reads it; it is carried with the table.
    /// </summary>
    public enum VolumeCacheState
    {
        Unknown
    }

    /// <summary>
    /// Detail state of a recovery volume. Nothing reads it; it is carried with the table.
    /// </summary>
    public enum IrrtSubstate
    {
        Unknown
    }
}

namespace IAStorCommon
{
    /// <summary>
    /// Cache size of a volume, as SystemSetVolCacheSize sends it.
    /// </summary>
    public enum VolCacheSize
    {
        Unknown
    }
}

namespace StorageCommon
{
    /// <summary>
    /// RAID level of a volume action; RaidUnknown leaves the level unchanged.
    /// </summary>
    public enum RaidLevelDomain
    {
        RaidUnknown,
        Raid1
    }

    /// <summary>
    /// Strip size of a volume action; StripUnknown leaves the size unchanged.
    /// </summary>
    public enum StripSizeDomain
    {
        StripUnknown
    }
}
