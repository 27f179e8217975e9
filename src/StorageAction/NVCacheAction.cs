using System;
using IAStorCommon;

namespace IAStorUtil.StorageAction
{
    /// <summary>
	/// This is used to retrieve and create the nv cache
	/// </summary>
	[Serializable]
	public sealed class NVCacheAction : BaseAction
	{
		/// <summary>
        /// Gets or sets the Disk index to be used to make the nv cache
		/// </summary>
		public Int32 CacheDisk { get; set; }

		/// <summary>
        /// cache volume raid level.
		/// </summary>
        public RaidType CacheVolumeRaidLevel { get; private set; }
		
        /// <summary>
        /// It stays 0 until set; the constructor leaves the size for the utilities to fill in.
        /// </summary>
        public UInt32 CacheSize { get; set; }
		
        public String CacheVolumeName { get; private set; }
		
        public StripSize CacheStripSize { get; set; }

		/// <summary>
		/// define a minimum usable size for an nv cache partition. They can, of course, 
		/// choose a larger number when appropriate.
		/// </summary>
		public const String MinimumCacheSize = "18.6 GB";
		
        /// <summary>
		/// define an equivalent minimum usable size for an nv cache partition In Megs.
		/// </summary>
		public const UInt32 MinimumCacheSizeMB = 19046;// Megs



        /// <summary>
		/// define a constructor that determines an nv cache creation. i.e. chooses the cache raid level and a zero size
		/// </summary>
		public NVCacheAction()
		{
			// The cache always uses RaidSdr0, and the private setter stops callers changing it.
			this.CacheVolumeRaidLevel = RaidType.RaidSdr0;
			this.CacheSize            = 0;		            // zero cache size to be set by the Utilities
			this.CacheVolumeName      = "Cache Volume";
			// -1 means no disk chosen yet, which is why CacheDisk is signed.
			this.CacheDisk            = -1;                 // no disk chosen yet
		}
	}
}
