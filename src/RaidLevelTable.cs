using System; 
using System.Collections.ObjectModel;
using IAStorCommon;
using DiskCollection = System.Collections.ObjectModel.Collection<IAStorUtil.DiskTable>;
using VolumeCollection = System.Collections.ObjectModel.Collection<IAStorUtil.VolumeTable>;
using DiskTableList = System.Collections.Generic.List<IAStorUtil.DiskTable>;
using VolumeTableList = System.Collections.Generic.List<IAStorUtil.VolumeTable>;

namespace IAStorUtil
{
    #region RaidLevelTable

    /// <summary>
    /// This structure defines the set of supported raid levels.
    /// Any information that is common across the different raid level can be added here
    /// </summary>
    [Serializable]
    public class RaidLevelTable : BaseTable
    {
        #region Fields

        /// <summary>
        /// Collection fields start as empty lists rather than null, so the getters and the
        /// disk-count lookups can always enumerate them.
        /// </summary>
        private UInt32 mControllerId;
        private StripSize mDefaultStripSize;
        private RaidType mRaidLevel;
        private StripSize mDefaultSsdStripSize;
        /// <summary>
        /// The collection properties have no setter, so callers fill these lists in place and
        /// CheckLock never guards those changes.
        /// </summary>
        private Collection<RaidType> mMigrationsSupported = new Collection<RaidType>();
        private Collection<RaidType> mMigrationsDiskAdd = new Collection<RaidType>();
        private Collection<UInt32> mDiskCountsSupported = new Collection<UInt32>();
        private Collection<StripSize> mStripSizesSupported = new Collection<StripSize>();
 
        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets the controller id of the RaidLevelTable
        /// </summary>
        public UInt32 ControllerId
        {
            get { return mControllerId; }
            set { CheckLock(); mControllerId = value; }
        }

        /// <summary>
        /// Gets or sets the default strip size of the RaidLevelTable
        /// </summary>
        public StripSize DefaultStripSize
        {
            get { return mDefaultStripSize; }
            set { CheckLock(); mDefaultStripSize = value; }
        }

        /// <summary>
        /// Gets or sets the raidlevel
        /// </summary>
        public RaidType RaidLevel
        {
            get { return mRaidLevel; }
            set { CheckLock(); mRaidLevel = value; }
        }

        /// <summary>
        /// Gets the list of raid levels to which this raidlevel can be migrated
        /// </summary>
        public Collection<RaidType> MigrationsSupported
        {
            get { return mMigrationsSupported; } 
        }

        /// <summary>
        /// Gets the list of raid levels to which this raidlevel can be migrated adding 1 disk
        /// </summary>
        public Collection<RaidType> MigrationsDiskAdd
        {
            get { return mMigrationsDiskAdd; }
        }

        /// <summary>
        /// Gets the list of disk counts supported for this raid level.
        /// </summary>
        public Collection<UInt32> DiskCountsSupported
        {
            get { return mDiskCountsSupported; }
        }

        /// <summary>
        /// Gets or sets the default strip size when SSD's are involved.
        /// </summary>
        public StripSize DefaultSsdStripSize
        {
            get { return mDefaultSsdStripSize; }
            set { CheckLock(); mDefaultSsdStripSize = value; }
        }

        /// <summary>
        /// Gets the list of strip sizes supported by this raid level
        /// </summary>
        public Collection<StripSize> StripSizesSupported
        {
            get { return mStripSizesSupported; }
        }

        /// <summary>
        /// Returns true if this raidlevel is redundant, false otherwise
        /// </summary>
        public bool IsRedundant
        {
            get
            {
                // Any raid level not listed here, Raid10 included, is reported as redundant by the
                // default case.
                switch (mRaidLevel)
                {
                    case RaidType.Raid0:  return false;
                    case RaidType.Raid1:  return true;
                    case RaidType.Raid1E: return true;
                    case RaidType.Raid5:  return true;
                    case RaidType.RaidSdr0: return false;
                    case RaidType.Irrt: return true;
                    default:
                        return true;
                }
            }
        }

        /// <summary>
        /// returns the order of this raid level for UI sorting
        /// </summary>
        public int SortOrder
        {
            get
            {
                // Levels not listed below, such as RaidSdr0, keep the value 10 and sort after
                // every known level.
                int sortOrder = 10;// high number to make unknown volumes sink to the bottom

                switch (mRaidLevel)  // provide proper load order
                {
                    case RaidType.Irrt:
                        {
                            sortOrder = 1;
                            break;
                        }
                    case RaidType.Raid1:
                        {
                            sortOrder = 2;
                            break;
                        }
                    case RaidType.Raid1E:
                        {
                            sortOrder = 3;
                            break;
                        }
                    case RaidType.Raid0:
                        {
                            sortOrder = 4;
                            break;
                        }
                    case RaidType.Raid5:
                        {
                            sortOrder = 5;
                            break;
                        }
                    case RaidType.Raid10:
                        {
                            sortOrder = 6;
                            break;
                        }
                }

                return sortOrder;
            }
        }

        #endregion Properties
                
        #region Static
        /// <summary>
        /// Gets if the RaidType has the mention of supporting StripSize
        /// </summary>
        /// <param name="type">RaidType for which the stripsize support is checked</param>
        /// <returns>true if suppports StripSize, else false</returns>
        public static bool SupportsStripSize(RaidType type)
        {
            // Raid1, Raid1E and Irrt fall into the default case and report no strip size.
            switch (type)
            {
                case RaidType.Raid0:
                case RaidType.Raid5:
                case RaidType.Raid10:
                case RaidType.RaidSdr0:
                    return true;
                default:
                    return false;
            }
        }
       
        /// <summary>
        /// Function to sort the raid levels in a vertically sorted UI
        /// such that Incomplete / Unknown raid
        /// are at the bottom
        /// </summary>
        /// <param name="level1">first raid level</param>
        /// <param name="level2">second raid level</param>
        /// <returns>Order of raid</returns>
        static public int SortRaidLevels(RaidLevelTable level1, RaidLevelTable level2)
        {
            int returnValue = 0;

            // If either argument is null the two compare as equal, so null entries stay where the
            // sort leaves them.
            if (level1 != null && level2 != null)
            {
                if (level1.SortOrder == level2.SortOrder)
                {
                    returnValue = 0;
                }
                else if (level1.SortOrder > level2.SortOrder)
                {
                    returnValue = 1;
                }
                else
                {
                    returnValue = -1;
                }
            }

            return returnValue;
        }
        #endregion

        /// <summary>
        /// returns if the given disk count if supported
        /// </summary>
        public bool SupportDiskCount(int count)
        {
            bool rv = false;
            // A linear scan is used here; the list is short and may hold duplicates, which do not
            // change the result.
            foreach (UInt32 value in mDiskCountsSupported)
            {
                if (count == value)
                {
                    rv = true;
                    break;
                }
            }

            return rv;                
        }

        /// <summary>
        /// returns the disk count from the list closest to but greater than "current". If not found, returns 0;
        /// </summary>
        public int GetNextSupportedCount(int current)
        {
            // Int32.MaxValue marks "none found", so a supported count of exactly Int32.MaxValue
            // can never be returned.
            int found = Int32.MaxValue;
            foreach (UInt32 value in mDiskCountsSupported)
            {
                // The cast to int turns values above Int32.MaxValue negative, so they never pass
                // the greater-than test.
                int sValue = (int)value;
                // With counts {2,3,4} and current 2 this returns 3; with current 4 it returns 0.
                if (sValue > current && sValue < found)
                    found = sValue;
            }

            return (found != Int32.MaxValue) ? found : 0;
        }

        /// <summary>
        /// Returns the estimated size of the volume for the given raid level, 
        /// disks and the minimum disk size in MB.
        /// </summary>
        public static UInt32 EstimateVolumeSize(RaidType type, UInt32 diskCount, UInt32 minSizeMB)
        {
            UInt32 rv = 0;
            // A disk count of zero gives 0 for every level, which also keeps Raid5 away from
            // diskCount - 1 wrapping round to UInt32.MaxValue.
            if (diskCount > 0)
            {
                switch (type)
                {
                    case RaidType.Raid0:
                        // The multiply is unchecked UInt32 arithmetic, so totals above about 4 TB
                        // in MB wrap round. Example: 3 disks of 1000 MB gives 3000.
                        rv = minSizeMB * diskCount;
                        break;
                    case RaidType.Raid1:
                    case RaidType.Irrt:
                        // Mirrors and recovery volumes hold one copy of data, so the size is the
                        // smallest disk whatever the count.
                        rv = minSizeMB;
                        break;
                    case RaidType.Raid5:
                        // One disk's worth of space goes to parity. Example: 4 disks of 1000 MB
                        // gives 3000.
                        rv = minSizeMB * (diskCount - 1);
                        break;
                    case RaidType.Raid10:
                        // The product is divided by 2 after multiplying, so an odd product rounds
                        // down. Example: 4 disks of 1000 MB gives 2000.
                        rv = (minSizeMB * diskCount) / 2;
                        break;
                    // Raid1E, RaidSdr0 and unknown levels are not estimated here and return 0.
                    default:
                        break;
                }
            }

            return rv;
        }

        /// <summary>
        /// Returns the estimated size of the volume for this raid level, 
        /// disks count and the minimum disk size in MB.
        /// </summary>
        public UInt32 EstimateVolumeSize(UInt32 diskCount, UInt32 minSizeMB)
        {
            return EstimateVolumeSize(this.RaidLevel, diskCount, minSizeMB);
        }

        /// <summary>
        /// Update the properties from the given raidlevel table and fire property update events
        /// </summary>
        public void Update(RaidLevelTable updatedTable)
        {
            // Each field is written straight to its backing store without CheckLock, and an event
            // fires only when the value differs, so listeners see only real changes.
            if (Object.Equals(this.mControllerId, updatedTable.ControllerId) == false)
            {
                this.mControllerId = updatedTable.ControllerId;
                OnPropertyChanged("ControllerId");
            }

            if (Object.Equals(this.mDefaultStripSize, updatedTable.DefaultStripSize) == false)
            {
                this.mDefaultStripSize = updatedTable.DefaultStripSize;
                OnPropertyChanged("DefaultStripSize");
            }

            if (Object.Equals(this.mRaidLevel, updatedTable.RaidLevel) == false)
            {
                this.mRaidLevel = updatedTable.RaidLevel;
                OnPropertyChanged("RaidLevel");
            }

            // For collections, Object.Equals compares references, so a new list from the update
            // always replaces this one and raises the event even when its contents match.
            if (Object.Equals(this.mMigrationsSupported, updatedTable.MigrationsSupported) == false)
            {
                this.mMigrationsSupported = updatedTable.MigrationsSupported;
                OnPropertyChanged("MigrationsSupported");
            }

            if (Object.Equals(this.mMigrationsDiskAdd, updatedTable.MigrationsDiskAdd) == false)
            {
                this.mMigrationsDiskAdd = updatedTable.MigrationsDiskAdd;
                OnPropertyChanged("MigrationsDiskAdd");
            }

            if (Object.Equals(this.mDiskCountsSupported, updatedTable.DiskCountsSupported) == false)
            {
                this.mDiskCountsSupported = updatedTable.DiskCountsSupported;
                OnPropertyChanged("DiskCountsSupported");
            }

            if (Object.Equals(this.mStripSizesSupported, updatedTable.StripSizesSupported) == false)
            {
                this.mStripSizesSupported = updatedTable.StripSizesSupported;
                OnPropertyChanged("StripSizesSupported");
            }

            if (Object.Equals(this.mDefaultSsdStripSize, updatedTable.DefaultSsdStripSize) == false)
            {
                this.mDefaultSsdStripSize = updatedTable.DefaultSsdStripSize;
                OnPropertyChanged("DefaultSsdStripSize");
            }
            
        }

        public override string ToString()
        {
            // Display text is only the raid level name, so two tables with the same level on
            // different controllers look alike.
            return RaidLevel.ToString();
        }
    }

    #endregion

}
