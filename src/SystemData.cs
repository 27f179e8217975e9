using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Configuration;

namespace IAStorUtil
{
    /// <summary>
    /// UI class containing all storage data including arrays, volumes and disks.
    /// </summary>
    [Serializable()]
    public class SystemData : INotifyPropertyChanged
    {
        /// <summary>
        /// 2097152 = 2 × 1024 × 1024, which is two terabytes counted in megabytes, the same unit as
        /// the other limits here.
        /// </summary>
        public const double TwoTerabytes = 2097152;
        /// <summary>
        /// Minimum cache size in MB.
        /// </summary>
        public const uint MinCacheSizeMB = 19046;

        /// <summary>
        /// Minimum data volume size in MB.
        /// </summary>
        public const uint MinDataVolSizeMB = 2048;

       /// <summary>
        ///  Maximum size of a resilient not-boot volume
        /// </summary>
        public const double IrrtMaxSizeLimit = 1.3125E6;

#region internal variables

        /// <summary>
        /// The public setters call CheckLock, but Update writes these fields directly, so a locked
        /// object can still be refreshed through Update.
        /// </summary>
        private string mServiceVersion;
        private bool mEmailNotificationSupport;
        private bool mPerformanceModeSupport;
        /// <summary>
        /// Backs IrrtSupport. Only its setter writes this field. Neither constructor nor Update
        /// sets it, so it stays false until that setter runs.
        /// </summary>
        private bool DoesSystemSupportIRRT;
        private bool mActivateLedSupport;
        private bool mEncryptionSupport;
        private ObservableCollection<ControllerTable> mControllers;
        private ObservableCollection<ArrayTable> mArrays;
        private ObservableCollection<VolumeTable> mVolumes;
        private ObservableCollection<DiskTable> mDisks;
        private ObservableCollection<PortTable> mPorts;
        private ObservableCollection<NVCacheTable> mNvcs;
        private ObservableCollection<RaidLevelTable> mRaidLevels;
        /// <summary>
        /// Set by LockTable and never cleared. Once true, every setter that calls CheckLock throws.
        /// </summary>
        private bool locked;

        /// <summary>
        /// Return our current value of Status.
        /// </summary>
        /// <returns>Current value of Status</returns>
        public StorageStatus Status
        {
            // Precedence is Error over Warning over Normal. The first Error found returns at once,
            // and a Warning is only remembered while the scan goes on. With all three collections
            // empty the result is Normal.
            get
            {
                StorageStatus localStatus = StorageStatus.Normal;

                foreach (DiskTable disk in mDisks)
                {
                    // A warning disk that is Missing leaves the status unchanged.
                    if (disk.Status == StorageStatus.Warning)
                    {
                        // Missing is not a warning state.
                        if (disk.State != DiskState.Missing)
                            localStatus = StorageStatus.Warning;
                    }
                    else if (disk.Status == StorageStatus.Error)
                    {
                        // An error disk makes the whole system Error only when its usage is
                        // Unknown or PassThru. Any other usage reports as Warning.
                        if (disk.Usage == DiskUsage.Unknown ||
                            disk.Usage == DiskUsage.PassThru)
                            return StorageStatus.Error;
                        else
                            localStatus = StorageStatus.Warning;
                    }
                }

                // Any volume in Error makes the whole system Error, even if a disk only raised a
                // Warning.
                foreach (VolumeTable volume in mVolumes)
                {
                    if (volume.Status == StorageStatus.Warning)
                        localStatus = StorageStatus.Warning;
                    else if (volume.Status == StorageStatus.Error)
                        return StorageStatus.Error;
                }

                foreach (NVCacheTable nvc in Nvcs)
                {
                    // Failing or Removed caches give a Warning; only Failed gives an Error.
                    if ((nvc.CacheHealth == NVCacheHealth.Failing) || 
                        (nvc.CacheHealth == NVCacheHealth.Removed))
                        localStatus = StorageStatus.Warning;
                    else if (nvc.CacheHealth == NVCacheHealth.Failed)
                        return StorageStatus.Error;
                }

                return localStatus;
            }
        }

#endregion

#region public functions
        /// <summary>
        /// Get the list of features supported
        /// </summary>
        public List<string> FeaturesSupported
        {
            // Builds a fresh list on every read, so callers may change it freely. NVCaching
            // follows IsNvcacheSupported and so ignores the NvcacheSupport config override.
            // IrrtSupport comes from the raid levels, not from the IrrtSupport property.
            get
            {
                List<string> retList = new List<string>();

                // PinningSupport is always false, so "Pinning" is never added.
                if (PinningSupport)
                {
                    retList.Add("Pinning");
                }

                if (ActivateLedSupport)
                {
                    retList.Add("ActivateLedSupport");
                }

                if (IsNvcacheSupported)
                {
                    retList.Add("NVCaching");
                }

                foreach (RaidLevelTable raidLevel in RaidLevels)
                {
                    // "IrrtSupport" is added once for each raid level of type Irrt.
                    if (raidLevel.RaidLevel == RaidType.Irrt)
                    {
                        retList.Add("IrrtSupport");
                    }
                }

                if (EmailNotificationSupport)
                {
                    retList.Add("EmailNotificationSupport");
                }

                // Sorting makes the order independent of the order of the checks above.
                retList.Sort();

                return retList;
            }
        }

        public String ServiceVersion
        {
            get { return mServiceVersion; }
            // Throws InvalidOperationException once LockTable has been called.
            set { CheckLock(); mServiceVersion = value; }
        }
        public bool EmailNotificationSupport
        {
            get
            {
                // A config value of "true" (in any case) forces the feature on. Any other value,
                // or no entry, falls back to the service's value. Config can only turn a feature
                // on, never off.
                string app = ConfigurationManager.AppSettings["EmailNotificationSupport"];

                if (!String.IsNullOrEmpty(app) && app.Equals("true", StringComparison.OrdinalIgnoreCase))
                    return true;
                else
                    return mEmailNotificationSupport; 
            }
            // Stores only the service's value. The getter can still return true because of the
            // config entry.
            set { CheckLock(); mEmailNotificationSupport = value; }
        }
        public bool PerformanceModeSupport
        {
            get
            {
                string app = ConfigurationManager.AppSettings["PerformanceModeSupport"];

                if (!String.IsNullOrEmpty(app) && app.Equals("true", StringComparison.OrdinalIgnoreCase))
                    return true;
                else
                    return mPerformanceModeSupport; 
            }
            set { CheckLock(); mPerformanceModeSupport = value; }
        }
        public bool IrrtSupport
        {
            get
            {
                // Same config override as EmailNotificationSupport, keyed "IrrtSupport".
                string app = ConfigurationManager.AppSettings["IrrtSupport"];

                if (!String.IsNullOrEmpty(app) && app.Equals("true", StringComparison.OrdinalIgnoreCase))
                    return true;
                else
                    return DoesSystemSupportIRRT; 
            }
            set
            {
                CheckLock();
                DoesSystemSupportIRRT = value;
            }
        }
        public bool ActivateLedSupport
        {
            get { return mActivateLedSupport; }
            set { CheckLock(); mActivateLedSupport = value; }
        }
        public bool EncryptionSupport
        {
            get { return mEncryptionSupport; }
            set { CheckLock(); mEncryptionSupport = value; }
        }
        /// <summary>
        /// Static and constant false. It needs no instance and no lock check.
        /// </summary>
        public static bool PinningSupport
        {
            get 
            {
                return false;
            }
        }
        public bool NvcacheSupport
        { 
            get 
            {
                // Config "true" overrides this. Otherwise it falls back to IsNvcacheSupported.
                string app = ConfigurationManager.AppSettings["NvcacheSupport"];

                if (!String.IsNullOrEmpty(app) && app.Equals("true", StringComparison.OrdinalIgnoreCase))
                    return true;
                if (IsNvcacheSupported)
                    return true;

                return false;
            }
        }
        public bool IsNvcacheSupported
        {
            get
            {
                // True only when at least one cache table exists and some controller reports
                // support. With no controllers it is false even if caches are listed.
                foreach (ControllerTable controller in Controllers)
                {
                    if (Nvcs.Count > 0 && controller.NvcacheSupport)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Checks to see if the controller with 'id' is in the current Controller list.
        /// </summary>
        /// <param name="id">The Controller id</param>
        /// <returns>false if 'id' not in the controller list, true otherwise</returns>
        public bool ContainsController(uint id)
        {
            if (GetControllerById(id) == null)
                return false;

            return true;
        }
        /// <summary>
        /// Get the Controller reference where the 'id' matches.
        /// </summary>
        /// <param name="id">The Controller id</param>
        /// <returns>a valid reference to the controller with an id == 'id' or null if not found.</returns>
        public ControllerTable GetControllerById(uint id)
        {
            // Linear scan that returns the first controller with this Id. Any later controller
            // with the same Id is never returned.
            foreach (ControllerTable controller in mControllers)
            {
                if (controller.Id == id)
                    return controller;
            }

            return null;
        }
        public ObservableCollection<ControllerTable> Controllers
        {
            get { return mControllers; }
            set { CheckLock(); mControllers = value; }
        }
        public ObservableCollection<ArrayTable> Arrays
        {
            get { return mArrays; }
            set
            {
                CheckLock();
                mArrays = value;
            }
        }
        /// <summary>
        /// Checks to see if the array with 'id' is in the current Array list.
        /// </summary>
        /// <param name="id">The Array id</param>
        /// <returns>false if 'id' not in the Array list, true otherwise</returns>
        public bool ContainsArray(uint id)
        {
            if (GetArrayById(id) == null)
                return false;

            return true;
        }
        /// <summary>
        /// Get the Array reference where the 'id' matches.
        /// </summary>
        /// <param name="id">The Array id</param>
        /// <returns>a valid reference to the array with an id == 'id' or null if not found.</returns>
        public ArrayTable GetArrayById(uint id)
        {
            foreach (ArrayTable array in mArrays)
            {
                if (array.Id == id)
                    return array;
            }

            return null;
        }
        public ObservableCollection<VolumeTable> Volumes
        {
            get { return mVolumes; }
            set { CheckLock(); mVolumes = value; }
        }
        /// <summary>
        /// Checks to see if the volume with 'id' is in the current Volume list.
        /// </summary>
        /// <param name="id">The Volume id</param>
        /// <returns>false if 'id' not in the Volume list, true otherwise</returns>
        public bool ContainsVolume(uint id)
        {
            if (GetVolumeById(id) == null)
                return false;

            return true;
        }
        /// <summary>
        /// Get the Volume reference where the 'id' matches.
        /// </summary>
        /// <param name="id">The Volume id</param>
        /// <returns>a valid reference to the volume with an id == 'id' or null if not found.</returns>
        public VolumeTable GetVolumeById(uint id)
        {
            foreach (VolumeTable volume in mVolumes)
            {
                if (volume.Id == id)
                    return volume;
            }

            return null;
        }

        public bool ContainsRecoveryVolume
        {
            get
            {
                bool RecoveryVolume = false;

                // GetRaidLevelById returns an Unknown placeholder for an unlisted level, so a
                // volume whose level is missing never counts as a recovery volume.
                foreach (VolumeTable volume in mVolumes)
                {
                    RaidLevelTable level = GetRaidLevelById(volume.RaidLevelId);

                    if (level != null && level.RaidLevel == RaidType.Irrt)
                    {
                        RecoveryVolume = true;
                        break;
                    }
                }

                return RecoveryVolume;
            }
        }

        public ObservableCollection<DiskTable> Disks
        {
            get { return mDisks; }
            set { CheckLock(); mDisks = value; }
        }
        /// <summary>
        /// Checks to see if the disk with 'id' is in the current Disk list.
        /// </summary>
        /// <param name="id">The Disk id</param>
        /// <returns>false if 'id' not in the Disk list, true otherwise</returns>
        public bool ContainsDisk(uint id)
        {
            if (GetDiskById(id) == null)
                return false;

            return true;
        }
        /// <summary>
        /// Get the Disk reference where the 'id' matches.
        /// </summary>
        /// <param name="id">The Disk id</param>
        /// <returns>a valid reference to the disk with an id == 'id' or null if not found.</returns>
        public DiskTable GetDiskById(uint id)
        {
            foreach (DiskTable disk in mDisks)
            {
                if (disk.Id == id)
                    return disk;
            }

            return null;
        }
        public ObservableCollection<PortTable> Ports
        {
            get { return mPorts; }
            set { CheckLock(); mPorts = value; }
        }
        /// <summary>
        /// Checks to see if the port with 'id' is in the current Port list.
        /// </summary>
        /// <param name="id">The Port id</param>
        /// <returns>false if 'id' not in the Port list, true otherwise</returns>
        public bool ContainsPort(uint id)
        {
            if (GetPortById(id) == null)
                return false;

            return true;
        }
        /// <summary>
        /// Get the Port reference where the 'id' matches.
        /// </summary>
        /// <param name="id">The Port id</param>
        /// <returns>a valid reference to the port with an id == 'id' or null if not found.</returns>
        public PortTable GetPortById(uint id)
        {
            foreach (PortTable port in mPorts)
            {
                if (port.Id == id)
                    return port;
            }

            return null;
        }
        public ObservableCollection<NVCacheTable> Nvcs
        {
            get
            {
                return mNvcs;
            }

            set
            {
                CheckLock();
                mNvcs = value;
            }
        }
        /// <summary>
        /// Get the table reference where the 'id' matches.
        /// </summary>
        /// <param name="id">The table id</param>
        /// <returns>a valid reference to the table with an id == 'id' or null if not found.</returns>
        public NVCacheTable GetNvcById(uint id)
        {
            foreach (NVCacheTable nvc in mNvcs)
            {
                if (nvc.Id == id)
                {
                    return nvc;
                }
            }
            return null;
        }
        /// <summary>
        /// Get the table reference where the serial number matches.
        /// We match on Vendor Id and Model number which is the first
        /// six characters of the serial number.
        /// </summary>
        /// <param name="serialNo">The table serial number</param>
        /// <returns>a valid reference to the table with a serial number that 
        /// matches the vendor id and model number in 'serialNo' or null if not found.</returns>
        public NVCacheTable GetNvcBySerialNumber(string serialNo)
        {
            foreach (NVCacheTable nvc in mNvcs)
            {
                // Only the first six characters are compared, ordinally and ignoring case. For
                // example, "ABC123-0001" matches a stored "abc123-9999". The first table that
                // matches wins.
                if (String.Compare(nvc.SerialNo, 0, serialNo, 0, 6, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return nvc;
                }
            }
            return null;
        }
        /// <summary>
        /// Check to see if RaidLevel with Id 'id' exists in our list.
        /// </summary>
        /// <param name="id">id of the table we are looking for.</param>
        /// <returns>true if table exists, false otherwise</returns>
        public bool ContainsRaidLevel(uint id)
        {
            // Relies on GetRaidLevelById never returning null. A listed level whose type is
            // Unknown also counts as absent.
            if (GetRaidLevelById(id).RaidLevel == RaidType.Unknown)
                return false;

            return true;
        }
        /// <summary>
        /// Get the RaidLevel reference where the 'id' matches.
        /// </summary>
        /// <param name="id">The RaidLevelTable id</param>
        /// <returns>a valid reference to the RaidLevelTable with an id == 'id'
        /// or an instance of RaidLevelTable with RaidType == Unknown if not found.</returns>
        public RaidLevelTable GetRaidLevelById(uint id)
        {
            foreach (RaidLevelTable level in mRaidLevels)
            {
                if (level.Id == id)
                    return level;
            }

            // A new placeholder on each miss. It is not added to mRaidLevels, and its Id stays at
            // the type's default.
            RaidLevelTable defaultReturn = new RaidLevelTable();
            defaultReturn.RaidLevel = RaidType.Unknown;
            return defaultReturn;
        }

        /// <summary>
        /// Unlike GetRaidLevelById, returns null when no level has this type.
        /// </summary>
        public RaidLevelTable GetRaidLevelByRaidType(RaidType type)
        {
            foreach (RaidLevelTable level in RaidLevels)
            {
                if (level.RaidLevel == type)
                    return level;
            }

            return null;
        }
        /// <summary>
        /// Zero serves as "not yet set". For example, counts {4, 2, 3} give 2. An empty list gives
        /// 0.
        /// </summary>
        public static uint GetRaidLevelMinDisks(RaidLevelTable level)
        {
            uint min = 0;

            foreach (uint num in level.DiskCountsSupported)
            {
                if (min == 0 || num < min)
                    min = num;
            }

            return min;
        }
        /// <summary>
        /// For example, counts {2, 3, 4} give 4. An empty list gives 0.
        /// </summary>
        public static uint GetRaidLevelMaxDisks(RaidLevelTable level)
        {
            uint max = 0;

            foreach (uint num in level.DiskCountsSupported)
            {
                if (num > max)
                    max = num;
            }

            return max;
        }
        public ObservableCollection<RaidLevelTable> RaidLevels
        {
            get { return mRaidLevels; }
            set { CheckLock(); mRaidLevels = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string value)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(value));
            }
        }

        /// <summary>
        /// Every collection starts empty rather than null, so Status, the lookups and Update can
        /// enumerate them at once.
        /// </summary>
        public SystemData()
        {
            Controllers = new ObservableCollection<ControllerTable>();
            Arrays = new ObservableCollection<ArrayTable>();
            Volumes = new ObservableCollection<VolumeTable>();
            Disks = new ObservableCollection<DiskTable>();
            Ports = new ObservableCollection<PortTable>();
            Nvcs = new ObservableCollection<NVCacheTable>();
            RaidLevels = new ObservableCollection<RaidLevelTable>();
        }

        /// <summary>
        /// The passed collections are stored as given and shared with the caller. A null list makes
        /// later enumeration throw NullReferenceException. IrrtSupport is not set here.
        /// </summary>
        public SystemData(string serviceVersion, bool emailNotificationSupport, bool activateLedSupport,
            bool encryptionSupport, bool performanceModeSupport,
            ObservableCollection<ControllerTable> controllerList,
            ObservableCollection<ArrayTable> arrayList,
            ObservableCollection<VolumeTable> volumeList,
            ObservableCollection<DiskTable> diskList,
            ObservableCollection<PortTable> portList,
            ObservableCollection<RaidLevelTable> raidLevelList,
            ObservableCollection<NVCacheTable> nvcacheList)
        {
            mServiceVersion = serviceVersion;
            mEmailNotificationSupport = emailNotificationSupport;
            mActivateLedSupport = activateLedSupport;
            mEncryptionSupport = encryptionSupport;
            mPerformanceModeSupport = performanceModeSupport;
            Controllers = controllerList;
            Arrays = arrayList;
            Volumes = volumeList;
            Disks = diskList;
            Ports = portList;
            RaidLevels = raidLevelList;
            Nvcs = nvcacheList;
        }

        /// <summary>
        /// Update everything in our object that is not in 'updatedObject'.
        /// </summary>
        /// <param name="updatedObject">The object the current object will be updated with.</param>
        public void Update(SystemData updatedObject)
        {
            // Captured before any list changes so the Status event compares the state before the
            // merge with the state after it.
            StorageStatus orgStatus = Status;

            // If remote version reports new value, update the representation layer
            if (updatedObject.ServiceVersion != mServiceVersion)
            {
               mServiceVersion = updatedObject.ServiceVersion;
                 OnPropertyChanged("ServiceVersion");
            }

            // Reads the property on updatedObject, so its config override is copied into the
            // field. A "true" config entry therefore makes this field true.
            if (updatedObject.EmailNotificationSupport != mEmailNotificationSupport)
            {
                mEmailNotificationSupport = updatedObject.EmailNotificationSupport;
                OnPropertyChanged("EmailNotificationSupport");
            }

            if (updatedObject.mActivateLedSupport != mActivateLedSupport)
            {
                mActivateLedSupport = updatedObject.ActivateLedSupport;
                OnPropertyChanged("ActivateLedSupport");
            }

            if (updatedObject.EncryptionSupport != mEncryptionSupport)
            {
                mEncryptionSupport = updatedObject.EncryptionSupport;
                OnPropertyChanged("EncryptionSupport");
            }

            if (mPerformanceModeSupport != updatedObject.PerformanceModeSupport)
            {
                mPerformanceModeSupport = updatedObject.PerformanceModeSupport;
                OnPropertyChanged("PerformanceModeSupport");
            }

            // Lists are merged in place rather than replaced, so existing ObservableCollection
            // instances and their subscribers see item adds and removes, not a new collection.
            UpdateControllers(updatedObject);
            UpdateRaidLevels(updatedObject);
            UpdatePorts(updatedObject);
            UpdateDisks(updatedObject);
            UpdateVolumes(updatedObject);
            UpdateArrays(updatedObject);
            UpdateNvcs(updatedObject);

            // The new status is taken from updatedObject's own collections, not from this object's
            // merged ones.
            if (updatedObject.Status != orgStatus)
                OnPropertyChanged("Status");

            // Raised on every call, even when nothing changed, to signal that a full pass ended.
            // It is not a property name.
            OnPropertyChanged("UpdateComplete");
        }
        #endregion

        #region private functions
        private void CheckLock()
        {
            if (locked)
            {
                throw new InvalidOperationException(
                    "cannot set values after class is locked");
            }
        }
        /// <summary>
        /// One-way. After this every setter throws, but Update still writes fields.
        /// </summary>
        public void LockTable()
        {
            locked = true;
        }
        /// <summary>
        /// Busy while any volume reports Busy or any cache is in one of the four listed mode
        /// transitions.
        /// </summary>
        public bool IsBusy()
        {
            foreach (VolumeTable volume in Volumes)
            {
                if (volume.Busy)
                    return true;
            }

            foreach (NVCacheTable nvc in Nvcs)
            {
                if (nvc.NvcacheMode == NVCacheMode.NVCacheModeOffToPerformance ||
                    nvc.NvcacheMode == NVCacheMode.NVCacheModeOffToSafe ||
                    nvc.NvcacheMode == NVCacheMode.NVCacheModePerformanceToOff ||
                    nvc.NvcacheMode == NVCacheMode.NVCacheModePerformanceToSafe)
                    return true;
             }

                return false;
        }

            

        /// <summary>
        /// Update the RaidLevelTables in our list to match the ones in 'updatedObject'
        /// </summary>
        /// <param name="updatedObject">The object the RaidLevelTables will be updated with.</param>
        private void UpdateRaidLevels(SystemData updatedObject)
        {
            // Mark items in the old list that don't exist in the updated list for removal.
            List<RaidLevelTable> removedItems = new List<RaidLevelTable>();
            // Match is by Id only. Removals are gathered first because removing from a collection
            // while enumerating it throws InvalidOperationException.
            bool objectFound;
            foreach (RaidLevelTable oldTable in mRaidLevels)
            {
                objectFound = false;
                foreach (RaidLevelTable updatedTable in updatedObject.RaidLevels)
                {
                    if (updatedTable.Id == oldTable.Id)
                    {
                        objectFound = true;
                        // Existing tables are updated in place, so references held elsewhere stay
                        // valid. If the incoming list repeats an Id, the last match wins.
                        oldTable.Update(updatedTable);
                    }
                }

                if (!objectFound)
                {
                    // Old object doesn't exist in new list, mark for removal
                    removedItems.Add(oldTable);
                }
            }

            // Remove items from the old tables.
            foreach (RaidLevelTable removedItem in removedItems)
            {
                mRaidLevels.Remove(removedItem);
            }

            // Find items in the updated list that don't exist in the old list and add them
            bool updatedObjectFound;
            List<RaidLevelTable> addedItems = new List<RaidLevelTable>();
            // Runs after removals, so only Ids absent from the remaining list are treated as new.
            foreach (RaidLevelTable updatedTable in updatedObject.RaidLevels)
            {
                updatedObjectFound = false;
                foreach (RaidLevelTable oldTable in mRaidLevels)
                {
                    if (updatedTable.Id == oldTable.Id)
                    {
                        updatedObjectFound = true;
                    }
                }

                if (!updatedObjectFound)
                {
                    // The incoming table itself is added, so this object and updatedObject then
                    // share that instance.
                    addedItems.Add(updatedTable);
                }
            }

            //add items that are new to our list.
            foreach (RaidLevelTable addedItem in addedItems)
            {
                mRaidLevels.Add(addedItem);
            }
        }

        /// <summary>
        /// Update the PortTables in our list to match the ones in 'updatedObject'
        /// </summary>
        /// <param name="updatedObject">The object the PortTables will be updated with.</param>
        private void UpdatePorts(SystemData updatedObject)
        {
            // Mark items in the old list that don't exist in the updated list for removal.
            List<PortTable> removedItems = new List<PortTable>();
            // Same Id-based merge as UpdateRaidLevels: update matches in place, remove missing,
            // add new.
            bool objectFound;
            foreach (PortTable oldTable in mPorts)
            {
                objectFound = false;
                foreach (PortTable updatedTable in updatedObject.Ports)
                {
                    if (updatedTable.Id == oldTable.Id)
                    {
                        objectFound = true;
                        oldTable.Update(updatedTable);
                    }
                }

                if (!objectFound)
                {
                    // Old object doesn't exist in new list, mark for removal
                    removedItems.Add(oldTable);
                }
            }

            // Remove items from the old tables.
            foreach (PortTable removedItem in removedItems)
            {
                mPorts.Remove(removedItem);
            }

            // Find items in the updated list that don't exist in the old list and add them
            bool updatedObjectFound;
            List<PortTable> addedItems = new List<PortTable>();
            foreach (PortTable updatedTable in updatedObject.Ports)
            {
                updatedObjectFound = false;
                foreach (PortTable oldTable in mPorts)
                {
                    if (updatedTable.Id == oldTable.Id)
                    {
                        updatedObjectFound = true;
                    }
                }

                if (!updatedObjectFound)
                {
                    addedItems.Add(updatedTable);
                }
            }

            //add items that are new to our list.
            foreach (PortTable addedItem in addedItems)
            {
                mPorts.Add(addedItem);
            }
        }

        /// <summary>
        /// Update the DiskTables in our list to match the ones in 'updatedObject'
        /// </summary>
        /// <param name="updatedObject">The object the DiskTables will be updated with.</param>
        private void UpdateDisks(SystemData updatedObject)
        {
            // Mark items in the old list that don't exist in the updated list for removal.
            List<DiskTable> removedItems = new List<DiskTable>();
            // Same Id-based merge as UpdateRaidLevels. mDisks and Disks name the same list.
            bool objectFound;
            foreach (DiskTable oldTable in mDisks)
            {
                objectFound = false;
                foreach (DiskTable updatedTable in updatedObject.mDisks)
                {
                    if (updatedTable.Id == oldTable.Id)
                    {
                        objectFound = true;
                        oldTable.Update(updatedTable);
                    }
                }

                if (!objectFound)
                {
                    // Old object doesn't exist in new list, mark for removal
                    removedItems.Add(oldTable);
                }
            }

            // Remove items from the old tables.
            foreach (DiskTable removedItem in removedItems)
            {
                mDisks.Remove(removedItem);
            }

            // Find items in the updated list that don't exist in the old list and add them
            bool updatedObjectFound;
            List<DiskTable> addedItems = new List<DiskTable>();
            foreach (DiskTable updatedTable in updatedObject.Disks)
            {
                updatedObjectFound = false;
                foreach (DiskTable oldTable in mDisks)
                {
                    if (updatedTable.Id == oldTable.Id)
                    {
                        updatedObjectFound = true;
                    }
                }

                if (!updatedObjectFound)
                {
                    addedItems.Add(updatedTable);
                }
            }

            //add items that are new to our list.
            foreach (DiskTable addedItem in addedItems)
            {
                mDisks.Add(addedItem);
            }
        }

        /// <summary>
        /// Update the VolumeTables in our list to match the ones in 'updatedObject'
        /// </summary>
        /// <param name="updatedObject">The object the VolumeTables will be updated with.</param>
        private void UpdateVolumes(SystemData updatedObject)
        {
            // Mark items in the old list that don't exist in the updated list for removal.
            List<VolumeTable> removedItems = new List<VolumeTable>();
            // Same Id-based merge as UpdateRaidLevels, applied to volumes.
            bool objectFound;
            foreach (VolumeTable oldTable in mVolumes)
            {
                objectFound = false;
                foreach (VolumeTable updatedTable in updatedObject.Volumes)
                {
                    if (updatedTable.Id == oldTable.Id)
                    {
                        objectFound = true;
                        oldTable.Update(updatedTable);
                    }
                }

                if (!objectFound)
                {
                    // Old object doesn't exist in new list, mark for removal
                    removedItems.Add(oldTable);
                }
            }

            // Remove items from the old tables.
            foreach (VolumeTable removedItem in removedItems)
            {
                mVolumes.Remove(removedItem);
            }

            // Find items in the updated list that don't exist in the old list and add them
            bool updatedObjectFound;
            List<VolumeTable> addedItems = new List<VolumeTable>();
            foreach (VolumeTable updatedTable in updatedObject.Volumes)
            {
                updatedObjectFound = false;
                foreach (VolumeTable oldTable in mVolumes)
                {
                    if (updatedTable.Id == oldTable.Id)
                    {
                        updatedObjectFound = true;
                    }
                }

                if (!updatedObjectFound)
                {
                    addedItems.Add(updatedTable);
                }
            }

            //add items that are new to our list.
            foreach (VolumeTable addedItem in addedItems)
            {
                mVolumes.Add(addedItem);
            }
        }

        /// <summary>
        /// Update the Array Tables in our list to match the ones in 'updatedObject'
        /// </summary>
        /// <param name="updatedObject">The object the ArrayTables will be updated with.</param>
        private void UpdateArrays(SystemData updatedObject)
        {
            // Mark items in the old list that don't exist in the updated list for removal.
            List<ArrayTable> removedItems = new List<ArrayTable>();
            // Same Id-based merge as UpdateRaidLevels. Arrays and mArrays name the same list.
            bool objectFound;
            foreach (ArrayTable oldTable in mArrays)
            {
                objectFound = false;
                foreach (ArrayTable updatedTable in updatedObject.Arrays)
                {
                    if (updatedTable.Id == oldTable.Id)
                    {
                        objectFound = true;
                        oldTable.Update(updatedTable);
                    }
                }

                if (!objectFound)
                {
                    // Old object doesn't exist in new list, mark for removal
                    removedItems.Add(oldTable);
                }
            }

            // Remove items from the old tables.
            foreach (ArrayTable removedItem in removedItems)
            {
                Arrays.Remove(removedItem);
            }

            // Find items in the updated list that don't exist in the old list and add them
            bool updatedObjectFound;
            List<ArrayTable> addedItems = new List<ArrayTable>();
            foreach (ArrayTable updatedTable in updatedObject.Arrays)
            {
                updatedObjectFound = false;
                foreach (ArrayTable oldTable in Arrays)
                {
                    if (updatedTable.Id == oldTable.Id)
                    {
                        updatedObjectFound = true;
                    }
                }

                if (!updatedObjectFound)
                {
                    addedItems.Add(updatedTable);
                }
            }

            //add items that are new to our list.
            foreach (ArrayTable addedItem in addedItems)
            {
                Arrays.Add(addedItem);
            }
        }

        /// <summary>
        /// Update the ControllerTables in our list to match the ones in 'updatedObject'
        /// </summary>
        /// <param name="updatedObject">The object the ControllerTables will be updated with.</param>
        private void UpdateControllers(SystemData updatedObject)
        {
            // Mark items in the old list that don't exist in the updated list for removal.
            List<ControllerTable> removedItems = new List<ControllerTable>();
            // Same Id-based merge as UpdateRaidLevels. Runs first in Update.
            bool objectFound;
            foreach (ControllerTable oldTable in mControllers)
            {
                objectFound = false;
                foreach (ControllerTable updatedTable in updatedObject.Controllers)
                {
                    if (updatedTable.Id == oldTable.Id)
                    {
                        objectFound = true;
                        oldTable.Update(updatedTable);
                    }
                }

                if (!objectFound)
                {
                    // Old object doesn't exist in new list, mark for removal
                    removedItems.Add(oldTable);
                }
            }

            // Remove items from the old tables.
            foreach (ControllerTable removedItem in removedItems)
            {
                mControllers.Remove(removedItem);
            }

            // Find items in the updated list that don't exist in the old list and add them
            bool updatedObjectFound;
            List<ControllerTable> addedItems = new List<ControllerTable>();
            foreach (ControllerTable updatedTable in updatedObject.Controllers)
            {
                updatedObjectFound = false;
                foreach (ControllerTable oldTable in mControllers)
                {
                    if (updatedTable.Id == oldTable.Id)
                    {
                        updatedObjectFound = true;
                    }
                }

                if (!updatedObjectFound)
                {
                    addedItems.Add(updatedTable);
                }
            }

            //add items that are new to our list.
            foreach (ControllerTable addedItem in addedItems)
            {
                mControllers.Add(addedItem);
            }
        }

        /// <summary>
        /// Update our NVC tables to match the updated object.
        /// </summary>
        /// <param name="updatedObject">Object with new values.</param>
        private void UpdateNvcs(SystemData updatedObject)
        {
            // Mark items in the old list that don't exist in the updated list for removal.
            List<NVCacheTable> removedItems = new List<NVCacheTable>();
            // Same Id-based merge as UpdateRaidLevels. Runs last in Update, just before Status is
            // compared.
            bool objectFound;
            foreach (NVCacheTable oldTable in mNvcs)
            {
                objectFound = false;
                foreach (NVCacheTable updatedTable in updatedObject.Nvcs)
                {
                    if (updatedTable.Id == oldTable.Id)
                    {
                        objectFound = true;
                        oldTable.Update(updatedTable);
                    }
                }

                if (!objectFound)
                {
                    // Old object doesn't exist in new list, mark for removal
                    removedItems.Add(oldTable);
                }
            }

            // Remove items from the old tables.
            foreach (NVCacheTable removedItem in removedItems)
            {
                Nvcs.Remove(removedItem);
            }

            // Find items in the updated list that don't exist in the old list and add them
            bool updatedObjectFound;
            List<NVCacheTable> addedItems = new List<NVCacheTable>();
            foreach (NVCacheTable updatedTable in updatedObject.Nvcs)
            {
                updatedObjectFound = false;
                foreach (NVCacheTable oldTable in Nvcs)
                {
                    if (updatedTable.Id == oldTable.Id)
                    {
                        updatedObjectFound = true;
                    }
                }

                if (!updatedObjectFound)
                {
                    addedItems.Add(updatedTable);
                }
            }

            //add items that are new to our list.
            foreach (NVCacheTable addedItem in addedItems)
            {
                Nvcs.Add(addedItem);
            }
        }
        #endregion
    }

}
