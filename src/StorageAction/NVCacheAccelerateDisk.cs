using System;

namespace IAStorUtil.StorageAction
{
    /// <summary>
    /// This class is responsible for telling the utility to change the accelerate disks associated with whichever
    /// cache volume is accelerating the current disk.
    /// </summary>
    [Serializable]
    public sealed class NVCacheAccelerateDisk : BaseAction
    {
        /// <summary>
        /// Parameterless constructor kept so the action can be built and then filled through its
        /// properties.
        /// </summary>
        public NVCacheAccelerateDisk() : base() { }
        /// <summary>
        /// The Disk to be accelerated
        /// </summary>
        public UInt32 DiskId { get; set; }
        /// <summary>
        /// The Nvcache mode which the new Cache Volume will be created in. 
        /// </summary>
        public NVCacheMode NewMode { get; set; }
    }
}
