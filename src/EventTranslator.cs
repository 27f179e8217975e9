using System;
using System.Collections.Generic;
using IAStorUtil.Events;

namespace IAStorUtil
{
    /// <summary>
    /// Event data translator for change in Disk, Volumes, NVC Volumes
    /// </summary>
    public class EventTranslator
    {
        /// <summary>
        /// Each handler field is only read or changed under lock (this) in the accessors, while
        /// TranslateEvent reads it under mDataLock, so a subscribe racing a dispatch can land on
        /// either side of it.
        /// </summary>
        private EventHandler<DiskEventArgs> mDiskHandler;
        private EventHandler<VolumeEventArgs> mVolumeHandler;
        private EventHandler<NvcEventArgs> mNvcHandler;
        private EventHandler<ComprehensiveEventArgs> mComprehensiveHandler;
        /// <summary>
        /// The last snapshot seen; every new snapshot is diffed against it and then takes its
        /// place. When null, the first snapshot raises no events and is just stored.
        /// </summary>
        private SystemData mData;
        /// <summary>
        /// Guards mData so the diff and the swap to the new snapshot happen as one step; handlers
        /// run while this lock is held.
        /// </summary>
        private object mDataLock = new object();


        public event EventHandler<DiskEventArgs> DiskHandler
        {
            add { lock (this) { mDiskHandler += value; } }
            remove { lock (this) { mDiskHandler -= value; } }
        }
        public event EventHandler<VolumeEventArgs> VolumeHandler
        {
            add { lock (this) { mVolumeHandler += value; } }
            remove { lock (this) { mVolumeHandler -= value; } }
        }
        public event EventHandler<NvcEventArgs> NvcHandler
        {
            add { lock (this) { mNvcHandler += value; } }
            remove { lock (this) { mNvcHandler -= value; } }
        }
        public event EventHandler<ComprehensiveEventArgs> ComprehensiveHandler
        {
            add { lock (this) { mComprehensiveHandler += value; } }
            remove { lock (this) { mComprehensiveHandler -= value; } }
        }

        public EventTranslator(SystemData data)
        {
            this.mData = data;
        }

        private EventTranslator()
        { }

        /// <summary>
        /// Get event data for Disk, Volumes, or Nvc vols, raise an event
        /// </summary>
        /// <param name="sender">sender source object</param>
        /// <param name="e">event args. must not be null</param>
        public void TranslateEvent(object sender, StorageEventArgs e)
        {

            // Ignore events that didn't have data associated with them
            if (e.Data == null)
                return;

            //
            // Lock should be obtained to make sure the data is kept in syncronization with
            // DataChange events.  
            //
            lock (mDataLock)
            {
                // With no previous snapshot there is nothing to compare against, so events are
                // skipped but the new data is still stored below.
                if (mData != null)
                {
                    // Generate an event, and send an argument that
                    // contains the disk information that was 
                    //changed
                    
                    List<DiskEventArgs> diskEvents = generateDiskEvent(e.Data);
                    // All three lists are built against the same old snapshot before any handler
                    // runs, so a handler can't change what is compared.
                    List<VolumeEventArgs> volEvents = generateVolumeEvent(e.Data);
                    List<NvcEventArgs> nvcEvents = generateNvcEvent(e.Data);

                    foreach (DiskEventArgs de in diskEvents)
                    {
                        // ignore event source  and event args can not be null
                        mDiskHandler?.Invoke(null, de);
                    }
                    foreach (VolumeEventArgs ve in volEvents)
                    {
                        // ignore event source  and event args can not be null
                        mVolumeHandler?.Invoke(null, ve);
                    }
                    foreach (NvcEventArgs ne in nvcEvents)
                    {
                        // ignore event source and event args can not be null
                        mNvcHandler?.Invoke(null, ne);
                    }
                    // The comprehensive event fires only when disks or volumes changed; NVC-only
                    // changes raise their own events but no comprehensive one, even though NVC
                    // severities are still counted inside it.
                    if ((volEvents.Count + diskEvents.Count) > 0)
                    {
                        // ignore event source and event args can not be null
                        mComprehensiveHandler?.Invoke(null, createComprehensiveEvent(e.Data, diskEvents, volEvents, nvcEvents));
                    }
                }
                // The snapshot is replaced whether or not anything changed or any handler was
                // attached, so each change is reported once only.
                mData = e.Data;
            }
        }

        #region event converters

        /// <summary>
        /// Severity is the highest of all the events passed in, starting at Info, so an empty set
        /// gives Info. This depends on the EventSeverity values being ordered by seriousness.
        /// </summary>
        private static ComprehensiveEventArgs createComprehensiveEvent(SystemData data,
            List<DiskEventArgs> diskEventList, List<VolumeEventArgs> volumeEventList, List<NvcEventArgs> nvcEventList)
        {
            EventSeverity sev = EventSeverity.Info;

            foreach (DiskEventArgs de in diskEventList)
            {
                if (de.Severity > sev)
                {
                    sev = de.Severity;
                }
            }
            foreach (VolumeEventArgs ve in volumeEventList)
            {
                if (ve.Severity > sev)
                {
                    sev = ve.Severity;
                }
            }
            foreach (NvcEventArgs ne in nvcEventList)
            {
                if (ne.Severity > sev)
                {
                    sev = ne.Severity;
                }
            }

            // The lists are wrapped read-only, so handlers can't add to or remove from the events
            // inside the comprehensive event.
            return new ComprehensiveEventArgs(sev, data,
                diskEventList.AsReadOnly(), volumeEventList.AsReadOnly(), nvcEventList.AsReadOnly());
        }

        /// <summary>
        /// Build collection of Nvc events that represent differences between mData and newData
        /// </summary>
        /// <param name="data">target state of disks</param>
        /// <returns>collection of Nvc events</returns>
        private List<NvcEventArgs> generateNvcEvent(SystemData data)
        {
            List<NvcEventArgs> events = new List<NvcEventArgs>();

            // Only NVCs present in both snapshots are compared; added or removed NVCs raise
            // nothing.
            foreach (NVCacheTable val in data.Nvcs)
            {
                NVCacheTable oldNvc = mData.GetNvcById(val.Id);

                //Get the Nvc which existed before
                if (oldNvc != null)
                {
                    // the Nvc's health has changed, raise appropriate alert if needed
                    if (oldNvc.CacheHealth != val.CacheHealth)
                    {
                        events.AddRange(addNvcHealthChange(val, data));
                    }
                    // the Nvc's Mode has changed, raise appropriate alert if needed
                    if (oldNvc.NvcacheMode != val.NvcacheMode)
                    {
                        events.AddRange(addNvcCacheModeChangeEvent(val, data));
                    }
                }
            }
            return events;
        }

        /// <summary>
        /// Only the Failed and Failing health values raise an event; a change to any other health,
        /// recovery included, gives an empty list.
        /// </summary>
        private static List<NvcEventArgs> addNvcHealthChange(NVCacheTable nvc, SystemData data)
        {
            List<NvcEventArgs> events = new List<NvcEventArgs>();
            switch (nvc.CacheHealth)
            {
                case NVCacheHealth.Failed:
                    events.Add(new NvcEventArgs(EventSeverity.Warning, data, NvcEventType.NvcFailed, nvc));
                    break;

                case NVCacheHealth.Failing:
                    events.Add(new NvcEventArgs(EventSeverity.Warning, data, NvcEventType.NvcFailing, nvc));
                    break;
            }

            return events;
        }

        /// <summary>
        /// Maps the new mode to one Info event; a mode without a case here, such as Unknown, gives
        /// an empty list.
        /// </summary>
        private static List<NvcEventArgs> addNvcCacheModeChangeEvent(NVCacheTable nvc, SystemData data)
        {
            List<NvcEventArgs> events = new List<NvcEventArgs>();
            switch (nvc.NvcacheMode)
            {
                case NVCacheMode.NVCacheModeOff:
                    events.Add(new NvcEventArgs(EventSeverity.Info, data, NvcEventType.NvcOff, nvc));
                    break;
                case NVCacheMode.NVCacheModeSafe:
                    events.Add(new NvcEventArgs(EventSeverity.Info, data, NvcEventType.NvcEnhanced, nvc));
                    break;
                case NVCacheMode.NVCacheModePerformance:
                    events.Add(new NvcEventArgs(EventSeverity.Info, data, NvcEventType.NvcMaximized, nvc));
                    break;
                case NVCacheMode.NVCacheModePerformanceToOff:
                    events.Add(new NvcEventArgs(EventSeverity.Info, data, NvcEventType.NvcMaximizeToOff, nvc));
                    break;
                case NVCacheMode.NVCacheModePerformanceToSafe:
                    events.Add(new NvcEventArgs(EventSeverity.Info, data, NvcEventType.NvcMaximizeToEnhanced, nvc));
                    break;
            }

            return events;
        }

        /// <summary>
        /// Build collection of disk events that represent differences between mData and newData
        /// </summary>
        /// <param name="data">target state of disks</param>
        /// <returns>collection of disk events</returns>
        private List<DiskEventArgs> generateDiskEvent
            (SystemData data)
        {
            List<DiskEventArgs> list = new List<DiskEventArgs>();


            foreach (DiskTable val in data.Disks)
            {
                // A disk in both snapshots raises events only if its State changed.
                DiskTable oldDisk = mData.GetDiskById(val.Id);
                if (oldDisk != null)
                {
                    if (oldDisk.State != val.State)
                    {
                        #region add normal events
                        // Leaving Locked raises DiskUnlocked in addition to any failure or SMART
                        // event for the new state.
                        if (oldDisk.State == DiskState.Locked)
                        {
                            list.Add(new DiskEventArgs(EventSeverity.Info, data, DiskEventType.DiskUnlocked, val));
                        }
                        #endregion

                        list.AddRange(addDiskNonNormalEventArgs(data, val));
                    }
                }
                else
                {
                    // A new disk already Missing is not reported as added.
                    if (val.State != DiskState.Missing)
                    {
                        // add the disk added event
                        list.Add(new DiskEventArgs(EventSeverity.Info, data, DiskEventType.DiskAdded, val));
                        list.AddRange(addDiskNonNormalEventArgs(data, val));
                    }
                }
            }

            // go through the old data and compare with new data
            // find the ones that were removed
            foreach (DiskTable val in mData.Disks)
            {
                // Removed disks are found by id; one that was already Missing in the old snapshot
                // is not reported again.
                if (!data.ContainsDisk(val.Id))
                {
                    // old disk was not found in the new data and it was previously present
                    if (val.State != DiskState.Missing)
                    {
                        list.Add(new DiskEventArgs(EventSeverity.Info, data, DiskEventType.DiskRemoved, val));
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Add non-normal alert to a list of existing alerts
        /// </summary>
        /// <param name="newDisk">disk changed state</param>
        /// <param name="data">target data</param>
        /// <returns>list of non-normal alerts (failed, smart event) for the disk</returns>
        private static List<DiskEventArgs> addDiskNonNormalEventArgs(SystemData data, DiskTable newDisk)
        {
            List<DiskEventArgs> events = new List<DiskEventArgs>();
            if (newDisk.State == DiskState.Failed)
            {
                events.Add(new DiskEventArgs(EventSeverity.Error, data, DiskEventType.DiskFailed, newDisk));

            }
            else if (newDisk.State == DiskState.SmartEventTriggered)
            {
                events.Add(new DiskEventArgs(EventSeverity.Warning, data, DiskEventType.DiskSmart, newDisk));
            }
            return events;
        }

        /// <summary>
        /// extract changed volume info from two system data
        /// </summary>
        /// <param name="data">Target state of volume</param>
        /// <returns>list of volume change events</returns>
        private List<VolumeEventArgs> generateVolumeEvent
            (SystemData data)
        {
            List<VolumeEventArgs> list = new List<VolumeEventArgs>();
            // iterate through all volumes, check to see if old version existed, 
            // if old version does exist we want to compare and
            // determine if there is a generated event

            foreach (VolumeTable val in data.Volumes)
            {
                // A volume in both snapshots is compared only when its State changed; a new volume
                // always raises VolumeAdded plus any start or problem events for its state.
                VolumeTable oldVolume = mData.GetVolumeById(val.Id);
                if (oldVolume != null)
                {
                    if (oldVolume.State != val.State)
                    {
                        #region add normal events
                        if (oldVolume.State == VolumeState.Locked)
                        {
                            list.Add(new VolumeEventArgs(EventSeverity.Info, data, VolumeEventType.VolumeUnlocked, val));
                        }
                        #endregion

                        list.AddRange(addVolumeEventArgs(data, val, oldVolume.State, val.Status));
                    }
                }
                else
                {
                    list.Add(new VolumeEventArgs(EventSeverity.Info, data, VolumeEventType.VolumeAdded, val));
                    list.AddRange(addVolumeEventArgs(data, val));
                }
            }

            // go through the old data and compare with new data
            // find the ones that were removed
            foreach (VolumeTable val in mData.Volumes)
            {
                // Unlike disks, every removed volume raises VolumeDeleted whatever its old
                // state was.
                if (!data.ContainsVolume(val.Id))
                {
                    // old volume was not found in the new data and it was previously present
                    list.Add(new VolumeEventArgs(EventSeverity.Info, data, VolumeEventType.VolumeDeleted, val));
                }
            }

            return list;

        }

        /// <summary>
        /// May return two events: one "started" event for an operation in progress and one problem
        /// event for a degraded, failed or recovery state, since the two if-chains are separate.
        /// </summary>
        private static List<VolumeEventArgs> addVolumeEventArgs(SystemData data, VolumeTable newVolume)
        {
            List<VolumeEventArgs> eventList = new List<VolumeEventArgs>();

            #region add normal events
            if (newVolume.State == VolumeState.Rebuilding)
            {
                eventList.Add(new VolumeEventArgs(EventSeverity.Info, data, VolumeEventType.VolumeRebuildStarted, newVolume));
            }
            else if (newVolume.State == VolumeState.Verifying)
            {
                eventList.Add(new VolumeEventArgs(EventSeverity.Info, data, VolumeEventType.VolumeVerifyStarted, newVolume));
            }
            else if (newVolume.State == VolumeState.VerifyAndFixing)
            {
                eventList.Add(new VolumeEventArgs(EventSeverity.Info, data, VolumeEventType.VolumeVerifyAndFixStarted, newVolume));
            }
            else if (newVolume.State == VolumeState.GeneralMigration ||
                newVolume.State == VolumeState.UnknownMigrationType ||
                newVolume.State == VolumeState.DiskReplace)
            {
                eventList.Add(new VolumeEventArgs(EventSeverity.Info, data, VolumeEventType.VolumeMigrationStarted, newVolume));
            }
            else if (newVolume.State == VolumeState.Initializing)
            {
                eventList.Add(new VolumeEventArgs(EventSeverity.Info, data, VolumeEventType.VolumeInitializeStarted, newVolume));
            }
            else if (newVolume.State == VolumeState.ManualSyncing ||
                newVolume.State == VolumeState.Syncing)
            {
                eventList.Add(new VolumeEventArgs(EventSeverity.Info, data, VolumeEventType.VolumeSyncingStarted, newVolume));
            }
            else if (newVolume.State == VolumeState.ManualReverseSyncing ||
                newVolume.State == VolumeState.ReverseSyncing)
            {
                eventList.Add(new VolumeEventArgs(EventSeverity.Info, data, VolumeEventType.VolumeReverseSyncStarted, newVolume));
            }
            #endregion
           
            if (newVolume.State == VolumeState.Degraded)
            {
                eventList.Add(new VolumeEventArgs(EventSeverity.Warning, data, VolumeEventType.VolumeDegraded, newVolume));
            }
            else if (newVolume.State == VolumeState.Failed ||
                newVolume.State == VolumeState.NonRedundantVolumeFailedDisk)
            {
                eventList.Add(new VolumeEventArgs(EventSeverity.Error, data, VolumeEventType.VolumeFailed, newVolume));
            }
            else if (newVolume.State == VolumeState.ManualNoBackup ||
                newVolume.State == VolumeState.RecoveryNotPresentNoBackup ||
                newVolume.State == VolumeState.ManualRecoveryNotPresentNoBackup)
            {
                eventList.Add(new VolumeEventArgs(EventSeverity.Warning, data, VolumeEventType.VolumeRecoveryDiskDataInvalid, newVolume));
            }
            else if (newVolume.State == VolumeState.RecoveryInUseMasterNotPresentNoBackup ||
                newVolume.State == VolumeState.ManualRecoveryInUseNoBackup ||
                newVolume.State == VolumeState.ManualRecoveryInUseMasterNotPresentNoBackup)
            {
                eventList.Add(new VolumeEventArgs(EventSeverity.Warning, data, VolumeEventType.VolumeMasterDiskDataInvalid, newVolume));
            }
            else if (newVolume.State == VolumeState.ManualRecoveryInUseMasterFailed ||
                newVolume.State == VolumeState.RecoveryInUseMasterFailed)
            {
                eventList.Add(new VolumeEventArgs(EventSeverity.Error, data, VolumeEventType.VolumeMasterDiskFailed, newVolume));
            }
            else if (newVolume.State == VolumeState.RecoveryFailed ||
                newVolume.State == VolumeState.ManualRecoveryFailed)
            {
                eventList.Add(new VolumeEventArgs(EventSeverity.Warning, data, VolumeEventType.VolumeRecoverDiskFailed, newVolume));
            }

            return eventList;
        }

        /// <summary>
        /// returns vol events that that need to fire as a result of state change
        /// </summary>
        /// <param name="data">target state</param>
        /// <param name="newVolume">volume that has changed state</param>
        /// <param name="oldState">previous state</param>
        /// <param name="newStatus">new status</param>
        private static List<VolumeEventArgs> addVolumeEventArgs
            (SystemData data, VolumeTable newVolume, VolumeState oldState, StorageStatus newStatus)
        {
            // Completion is inferred from the old state plus a Normal status, for example going
            // from Rebuilding to a state whose Status is Normal gives VolumeRebuildComplete. Any
            // other status gives no completion event.
            List<VolumeEventArgs> eventList = addVolumeEventArgs(data, newVolume);
            #region add complete event
            if (newStatus == StorageStatus.Normal)
            {
                if (oldState == VolumeState.Rebuilding)
                {
                    eventList.Add(new VolumeEventArgs(EventSeverity.Info, data, VolumeEventType.VolumeRebuildComplete, newVolume));
                }
                else if (oldState == VolumeState.Verifying)
                {
                    eventList.Add(new VolumeEventArgs(EventSeverity.Info, data, VolumeEventType.VolumeVerifyStop, newVolume));
                }
                else if (oldState == VolumeState.VerifyAndFixing)
                {
                    eventList.Add(new VolumeEventArgs(EventSeverity.Info, data, VolumeEventType.VolumeVerifyAndFixStop, newVolume));
                }
                else if (oldState == VolumeState.GeneralMigration ||
                    oldState == VolumeState.UnknownMigrationType ||
                    oldState == VolumeState.DiskReplace)
                {
                    eventList.Add(new VolumeEventArgs(EventSeverity.Info, data, VolumeEventType.VolumeMigrationComplete, newVolume));
                }
                else if (oldState == VolumeState.Initializing)
                {
                    eventList.Add(new VolumeEventArgs(EventSeverity.Info, data, VolumeEventType.VolumeInitializeComplete, newVolume));
                }
                else if (oldState == VolumeState.ManualSyncing ||
                    oldState == VolumeState.Syncing)
                {
                    eventList.Add(new VolumeEventArgs(EventSeverity.Info, data, VolumeEventType.VolumeSyncingComplete, newVolume));
                }
                else if (oldState == VolumeState.ManualReverseSyncing ||
                    oldState == VolumeState.ReverseSyncing)
                {
                    eventList.Add(new VolumeEventArgs(EventSeverity.Info, data, VolumeEventType.VolumeReverseSyncComplete, newVolume));
                }
            }
            #endregion

            return eventList;
        }

        #endregion

    }
}
