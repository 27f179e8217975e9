using System;

namespace IAStorUtil
{
    #region ControllerTable
    /// <summary>
    /// Structure defines the list of controllers that are seen on the system
    /// Any controller specific information can be added here
    /// </summary>
    [Serializable]
    public class ControllerTable : BaseTable 
    {
        #region Fields

        /// <summary>
        /// Version strings may be null; Update uses Object.Equals, which handles null on either
        /// side.
        /// </summary>
        private String mHardwareVersion;
        private String mOromVersion;
        private String mDriverVersion;
        private String mMiddlewareVersion;
        private String mControllerName;

        /// <summary>
        /// These limits come from the service; this class never checks them against disk or volume
        /// counts.
        /// </summary>
        private UInt32 mMaxDisksPerArray;
        private UInt32 mMaxDisksSupported;
        private UInt32 mMaxVolumesPerArray;
        private UInt32 mMaxVolumes;

        /// <summary>
        /// Feature flags default to false until a table from the service fills them in.
        /// </summary>
        private bool mRaidSupport;
        private bool mLocateLedSupport;
        private bool mItmSupport;
        private bool mTwoTBVolumeSupport;
        private bool mTwoTBDiskSupport;
        private bool mNvcacheSupport;
        private bool mPortMultiplierBootSupport;
        private bool mDisableEsataSpanningSupport;
        private bool mLockedDiskUnlockSupport;
        private bool mAllow2TBMigration;

        #endregion // Fields
      
        #region Properties
        #region Features
        /// <summary>
        /// Gets or sets the hardware version of the controller.
        /// </summary>
        public String HardwareVersion
        {
            get { return this.mHardwareVersion; }
            set { this.CheckLock(); this.mHardwareVersion = value; }
        }

        /// <summary>
        /// Gets or sets the option rom version on the controller.
        /// </summary>
        public String OromVersion
        {
            get { return this.mOromVersion; }
            set { this.CheckLock(); this.mOromVersion = value; }
        }

        /// <summary>
        /// Gets or sets the driver version of the controller.
        /// </summary>
        public String DriverVersion
        {
            get { return this.mDriverVersion; }
            set { this.CheckLock(); this.mDriverVersion = value; }
        }

        /// <summary>
        /// Gets or sets the middleware version of the controller.
        /// </summary>
        public String MiddlewareVersion
        {
            get { return this.mMiddlewareVersion; }
            set { this.CheckLock(); this.mMiddlewareVersion = value; }
        }

        /// <summary>
        /// Gets or sets the controller name.
        /// </summary>
        public String ControllerName
        {
            get { return this.mControllerName; }
            set { this.CheckLock(); this.mControllerName = value; }
        }
        #endregion Features

        /// <summary>
        /// Gets or sets the maximum disks supported per array.
        /// </summary>
        public UInt32 MaxDisksPerArray
        {
            get { return this.mMaxDisksPerArray; }
            set { this.CheckLock(); this.mMaxDisksPerArray = value; }
        }

        /// <summary>
        /// Gets or sets the maximum disks supported.
        /// </summary>
        public UInt32 MaxDisksSupported
        {
            get { return this.mMaxDisksSupported; }
            set { this.CheckLock(); this.mMaxDisksSupported = value; }
        }

        /// <summary>
        /// Gets or sets the maximum volumes supported per array.
        /// </summary>
        public UInt32 MaxVolumesPerArray
        {
            get { return this.mMaxVolumesPerArray; }
            set { this.CheckLock(); this.mMaxVolumesPerArray = value; }
        }

        /// <summary>
        /// Gets or sets the maximum volumes supported.
        /// </summary>
        public UInt32 MaxVolumes
        {
            get { return this.mMaxVolumes; }
            set { this.CheckLock(); this.mMaxVolumes = value; }
        }


        /// <summary>
        /// Gets or sets the raid support state.
        /// </summary>
        public bool RaidSupport
        {
            get { return this.mRaidSupport; }
            set { this.CheckLock(); this.mRaidSupport = value; }
        }

        /// <summary>
        /// Gets or sets the LED support state.
        /// </summary>
        public bool LocateLedSupport
        {
            get { return this.mLocateLedSupport; }
            set { this.CheckLock(); this.mLocateLedSupport = value; }
        }

        /// <summary>
        /// Gets or sets the ITM support state.
        /// </summary>
        public bool ItmSupport
        {
            get { return this.mItmSupport; }
            set { this.CheckLock(); this.mItmSupport = value; }
        }

        /// <summary>
        /// Gets or sets the 2TB Volume  support state.
        /// </summary>
        public bool TwoTBVolumeSupport
        {
            get { return this.mTwoTBVolumeSupport; }
            set { this.CheckLock(); this.mTwoTBVolumeSupport = value; }
        }

        /// <summary>
        /// Gets or sets the 2TB Disk support state.
        /// </summary>
        public bool TwoTBDiskSupport
        {
            get { return this.mTwoTBDiskSupport; }
            set { this.CheckLock(); this.mTwoTBDiskSupport = value; }
        }

        /// <summary>
        /// Gets or sets the Nvcache support state.
        /// </summary>
        public bool NvcacheSupport
        {
            get { return this.mNvcacheSupport; }
            set { this.CheckLock(); this.mNvcacheSupport = value; }
        }

        /// <summary>
        /// Gets or sets the Port Multiplier boot support state.
        /// </summary>
        public bool PortMultiplierBootSupport
        {
            get { return this.mPortMultiplierBootSupport; }
            set { this.CheckLock(); this.mPortMultiplierBootSupport = value; }
        }

        /// <summary>
        /// Gets or sets the eSATA Spanning Disable support state.
        /// </summary>
        public bool DisableEsataSpanningSupport
        {
            get { return this.mDisableEsataSpanningSupport; }
            set { this.CheckLock(); this.mDisableEsataSpanningSupport = value; }
        }

        /// <summary>
        /// Controller flag for unlocking locked disks; it is copied through Update like the other
        /// flags.
        /// </summary>
        public bool LockedDiskUnlockSupport
        {
            get { return this.mLockedDiskUnlockSupport; }
            set { this.CheckLock(); this.mLockedDiskUnlockSupport = value; }
        }

        /// <summary>
        /// Controller flag for 2 TB migration; it is copied through Update like the other flags.
        /// </summary>
        public bool Allow2TBMigration
        {
            get { return this.mAllow2TBMigration; }
            set { this.CheckLock(); this.mAllow2TBMigration = value;}
        }
        #endregion  // PROPERTIES

        /// <summary>
        /// Update the properties from the given ControllerTable and fire property change event
        /// </summary>
        public void Update(ControllerTable updatedTable)
        {
            // Fields are written directly, skipping CheckLock, so Update works on locked tables,
            // and each property event is raised only on a real change.
            if (Object.Equals(this.mHardwareVersion, updatedTable.HardwareVersion) == false)
            {
                this.mHardwareVersion = updatedTable.HardwareVersion;
                OnPropertyChanged("HardwareVersion");
            }
            if (Object.Equals(this.mOromVersion, updatedTable.OromVersion) == false)
            {
                this.mOromVersion = updatedTable.OromVersion;
                OnPropertyChanged("OromVersion");
            }
            if (Object.Equals(this.mDriverVersion, updatedTable.DriverVersion) == false)
            {
                this.mDriverVersion = updatedTable.DriverVersion;
                OnPropertyChanged("DriverVersion");
            }
            if (Object.Equals(this.mMiddlewareVersion, updatedTable.MiddlewareVersion) == false)
            {
                this.mMiddlewareVersion = updatedTable.MiddlewareVersion;
                OnPropertyChanged("MiddlewareVersion");
            }
            if (Object.Equals(this.mControllerName, updatedTable.ControllerName) == false)
            {
                this.mControllerName = updatedTable.ControllerName;
                OnPropertyChanged("ControllerName");
            }

            // UInt32 values are boxed for Object.Equals, which still compares them by value.
            if (Object.Equals(this.mMaxDisksPerArray, updatedTable.MaxDisksPerArray) == false)
            {
                this.mMaxDisksPerArray = updatedTable.MaxDisksPerArray;
                OnPropertyChanged("MaxDisksPerArray");
            }
            if (Object.Equals(this.mMaxDisksSupported, updatedTable.MaxDisksSupported) == false)
            {
                this.mMaxDisksSupported = updatedTable.MaxDisksSupported;
                OnPropertyChanged("MaxDisksSupported");
            }
            if (Object.Equals(this.mMaxVolumesPerArray, updatedTable.MaxVolumesPerArray) == false)
            {
                this.mMaxVolumesPerArray = updatedTable.MaxVolumesPerArray;
                OnPropertyChanged("MaxVolumesPerArray");
            }
            if (Object.Equals(this.mMaxVolumes, updatedTable.MaxVolumes) == false)
            {
                this.mMaxVolumes = updatedTable.MaxVolumes;
                OnPropertyChanged("MaxVolumes");
            }

            // bool flags compare by value, so repeated identical updates raise no events.
            if (Object.Equals(this.mRaidSupport, updatedTable.RaidSupport) == false)
            {
                this.mRaidSupport = updatedTable.RaidSupport;
                OnPropertyChanged("RaidSupport");
            }
            if (Object.Equals(this.mLocateLedSupport, updatedTable.LocateLedSupport) == false)
            {
                this.mLocateLedSupport = updatedTable.LocateLedSupport;
                OnPropertyChanged("LocateLedSupport");
            }
            if (Object.Equals(this.mItmSupport, updatedTable.ItmSupport) == false)
            {
                this.mItmSupport = updatedTable.ItmSupport;
                OnPropertyChanged("ItmSupport");
            }
            if (Object.Equals(this.mTwoTBVolumeSupport, updatedTable.TwoTBVolumeSupport) == false)
            {
                this.mTwoTBVolumeSupport = updatedTable.TwoTBVolumeSupport;
                OnPropertyChanged("TwoTBVolumeSupport");
            }
            if (Object.Equals(this.mTwoTBDiskSupport, updatedTable.TwoTBDiskSupport) == false)
            {
                this.mTwoTBDiskSupport = updatedTable.TwoTBDiskSupport;
                OnPropertyChanged("TwoTBDiskSupport");
            }
            if (Object.Equals(this.mNvcacheSupport, updatedTable.NvcacheSupport) == false)
            {
                this.mNvcacheSupport = updatedTable.NvcacheSupport;
                OnPropertyChanged("NvcacheSupport");
            }
            if (Object.Equals(this.mPortMultiplierBootSupport, updatedTable.PortMultiplierBootSupport) == false)
            {
                this.mPortMultiplierBootSupport = updatedTable.PortMultiplierBootSupport;
                OnPropertyChanged("PortMultiplierBootSupport");
            }
            if (Object.Equals(this.mDisableEsataSpanningSupport, updatedTable.DisableEsataSpanningSupport) == false)
            {
                this.mDisableEsataSpanningSupport = updatedTable.DisableEsataSpanningSupport;
                OnPropertyChanged("DisableEsataSpanningSupport");
            }
            if (Object.Equals(this.mLockedDiskUnlockSupport, updatedTable.LockedDiskUnlockSupport) == false)
            {
                this.mLockedDiskUnlockSupport = updatedTable.LockedDiskUnlockSupport;
                OnPropertyChanged("LockedDiskUnlockSupport");
            }
            // This is the last field copied; a field added to the class needs its own block here
            // or Update will never refresh it.
            if (Object.Equals(this.mAllow2TBMigration, updatedTable.Allow2TBMigration) == false)
            {
                this.mAllow2TBMigration = updatedTable.Allow2TBMigration;
                OnPropertyChanged("Allow2TBMigration");
            }
        }
    }
    #endregion // ControllerTable

}
