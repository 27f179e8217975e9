using System;

namespace IAStorUtil.StorageAction
{
    /// <summary>
    /// Creates or Changes an existing NVM Volume 
    /// </summary>
    [Serializable]
    public sealed class NvmStateChange : BaseAction
    {
        /// <summary>
        /// ID of the target volume to set new state on
        /// </summary>
        public UInt32 VolumeId { get; set; }

        /// <summary>
        /// ID of the target NVM device to set new state on
        /// </summary>
        public UInt32 NvmId { get; set; }

        /// <summary>
        /// New state value for the NVM on the target volume
        /// </summary>
        public NvmState NewState { get; set; }
    }
}
