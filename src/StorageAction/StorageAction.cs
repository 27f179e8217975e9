/*
 * Names the states a storage cache can have for reads and for writes, the full set of result codes
 * an operation can end with, and a contract for applying a BaseAction. Each enum has an explicit
 * int base. After the first one or two members, every value is implicit, so the numbers follow
 * declaration order.
 */
using System.Linq;
using System.Windows.Forms;

namespace IAStorUtil.StorageAction
{
    /// <summary>
    ///  Enumeration of the possible  storage resilience cache read policies.
    /// </summary>
    public enum CacheReadPolicy : int
    {
        /// <summary>
        /// NA is -1, below the range from 0 upward that the real read policies use.
        /// </summary>
        NA = -1,
        Off = 0,
        /// <summary>
        /// Normal takes the value 1 because it follows Off.
        /// </summary>
        Normal
    }

    /// <summary>
    ///  Enumeration of the possible  storage resilience cache write policies.
    /// </summary>
    public enum CacheWritePolicy: int
    {
        NA = -1,
        /// <summary>
        /// Off has no explicit value yet still gets 0 because it follows NA = -1, and the members
        /// after it run 1, 2 and 3.
        /// </summary>
        Off,
        WriteToCache,
        DriverWriteThru,
        WriteThruCache
    }

    /// <summary>
    ///  Enumeration of the every possible error returned by storage subsystem,
    ///  SDI layer and the UI itself.
    /// </summary>
    public enum SdiError : int
    {
        /// <summary>
        /// NotExecuted is -1 and Ok is 0, and each later member counts up by one in order, so
        /// Unknown is 1 and the last, SystemRescanReenumerateError, is 87.
        /// </summary>
        NotExecuted = -1,
        Ok,
        Unknown,
        NotImplemented,
        UnknownDeviceType,
        UnknownDiskState,
        UnknownDiskUsage,
        UnknownArrayState,
        UnknownVolumeState,
        UnknownRaidLevel,
        DeviceNotFound,
        DriverNotLoaded,
        InvalidTableVersion,
        InvalidDeviceHandle,
        ResourceAllocation,
        BufferNotLargeEnough,
        InvalidActionForDeviceType,
        DeviceHasSystemFiles,
        FailedToResetSmartEvent,
        FailedToMarkAsPassthru,
        FailedToEraseConfiguration,
        FailedToMarkAsNormal,
        FailedToMarkAsSpare,
        FailedToClaimDevice,
        FailedToDisableArrayDiskCache,
        FailedToEnableArrayDiskCache,
        InvalidAction,
        FailedToRecoverVolume,
        InvalidActionForRaidLevel,
        TargetDiskNotFound,
        FailedToMarkAsFailed,
        FailedToSetSmartEvent,
        InvalidRaidLevel,
        FailedToDeleteVolume,
        VolumeNameTooShort,
        VolumeNameTooLong,
        VolumeNameNotUnique,
        VolumeNameIllegalChars,
        VolumeNameNotProvided,
        InvalidSourceDiskHandle,
        InvalidMemberDiskHandle,
        ArrayPassthruMismatch,
        FailedToSetSourceDisk,
        FailedToClaimDisks,
        FailedToSelectDisks,
        FailedVolumeSizeCheck,
        FailedToCreate,
        FailedPostCreateCleanup,
        VolumeSizeTooSmall,
        VolumeSizeTooLarge,
        InvalidStripSize,
        FailedToFindVolume,
        BadVolumeOrArrayStatus,
        TooManyMembersSelected,
        TooFewMembersSelected,
        NotEvenMembersSelected,
        NotOddMembersSelected,
        VolumeLimitPerArray,
        MigrationRequiresDiskAdd,
        InvalidRaidLevelMigration,
        InvalidStripSizeMigration,
        InvalidActionData,
        FailedToSetCachePolicy,
        EventIdAlreadyExist,
        InvalidEvent,
        EventIsBusy,
        FailedToInitParity,
        FailedToVerifyParity,
        FailedToMarkOffline,
        FailedToMarkOnline,
        DiskTooSmallForArray,
        FailedToSetCoalescerPolicy,
        FailedAbortMigration,
        FailedToVerifyAndFix,
        InvalidSyncState,
        FailedToBreak,
        FailedToSync,
        FailedToMount,
        FailedToUnmount,
        UnknownVolumeSubState,
        OperationFailed,
        InvalidPassword,
        PasswordLimitReached,
        FailedToSetCacheSize,
        FailedToSetRestorePoint,
        InvalidInputParameters,
        SystemRescanBusy,
        SystemRescanLocateError,
        /// <summary>
        /// Adding a member anywhere but after this one renumbers every code below it, so a value
        /// stored or exchanged as an int would then name a different error.
        /// </summary>
        SystemRescanReenumerateError
    }

    /// <summary>
    /// Storage action interface class that provides method to apply an action
    /// derived from BaseAction.
    /// </summary>
    public interface IStorageAction
    {
        /// <summary>
        /// Takes the action to apply and returns only a bool, so no SdiError detail comes back
        /// through this signature.
        /// </summary>
        bool ApplyAction(BaseAction action);
    }


}
