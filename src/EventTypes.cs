namespace IAStorUtil
{
    /// <summary>
    ///  init event notification severities.
    /// </summary>
    public enum EventSeverity : int
    {
        /// <summary>
        /// Values rise with severity from None at 0 to Error at 3, unlike LogLevel, which uses bit
        /// values 1, 2 and 4.
        /// </summary>
        None = 0,
        Info = 1,
        Warning = 2,
        Error = 3
    }
}

namespace IAStorUtil.Events
{
    /// <summary>
    ///  Enumerations of disk event types.
    /// </summary>
    public enum DiskEventType : int
    {
        /// <summary>
        /// These values are fixed integers; reordering or renumbering changes the meaning of any
        /// stored or exchanged number.
        /// </summary>
        DiskSmart         = 0,
        DiskFailed        = 1,
        DiskUnlocked      = 2,
        DiskAdded         = 3,
        DiskRemoved       = 4,
        DiskMissing       = 5,
    }

    /// <summary>
    ///  Enumerations of volume event types.
    /// </summary>
    public enum VolumeEventType : int
    {
        /// <summary>
        /// Numbered consecutively from 0 to 23; add new types at the end so existing numbers keep
        /// their meaning.
        /// </summary>
        VolumeAdded                  = 0,
        VolumeRebuildStarted         = 1,
        VolumeRebuildComplete        = 2,
        VolumeVerifyStarted          = 3,
        VolumeVerifyStop             = 4,
        VolumeVerifyAndFixStarted    = 5,
        VolumeVerifyAndFixStop       = 6,
        VolumeMigrationStarted       = 7,
        VolumeMigrationComplete      = 8,
        VolumeInitializeStarted      = 9,
        VolumeInitializeComplete     = 10,
        VolumeDegraded               = 11,
        VolumeFailed                 = 12,
        VolumeUnlocked               = 13,
        VolumeDeleted                = 14,
        VolumeSyncingStarted         = 15,
        VolumeSyncingComplete        = 16,
        VolumeRecoveryDiskDataInvalid = 17,
        VolumeMasterDiskDataInvalid  = 18,
        VolumeMasterDiskFailed       = 19,
        VolumeRecoverDiskFailed      = 20,
        VolumeReverseSyncStarted     = 21,
        VolumeReverseSyncComplete    = 22,
        VolumeNormal                 = 23,
    }

    /// <summary>
    ///  Enumerations of NVC event types (Vault option changed).
    /// </summary>
    public enum NvcEventType : int
    {
        /// <summary>
        /// Each name is a from-to pair of cache modes, so every change between Off, Safe and
        /// Performance has its own value.
        /// </summary>
        OffToSafe = 0,
        SafeToOff = 1,
        SafeToPerformance = 2,
        OffToPerformance = 3,
        PerformanceToOff = 4,
        PerformanceToSafe = 5,
        /// <summary>
        /// The mode a cache is now in or moving to, and its health, as EventTranslator raises
        /// them.
        /// </summary>
        NvcOff = 6,
        NvcEnhanced = 7,
        NvcMaximized = 8,
        NvcMaximizeToOff = 9,
        NvcMaximizeToEnhanced = 10,
        NvcFailing = 11,
        NvcFailed = 12
    }
}
