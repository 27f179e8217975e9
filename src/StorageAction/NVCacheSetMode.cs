using System;

namespace IAStorUtil.StorageAction
{
    /// <summary>
    /// This class is responsible for setting the controller and Nvcache subsystems to a specific mode of operation.
    /// </summary>
    [Serializable]
    public sealed class NVCacheSetMode : BaseAction
    {
        /// <summary>
        /// Parameterless constructor kept so the action can be built and then filled through its
        /// properties.
        /// </summary>
        public NVCacheSetMode() : base() { }

        /// <summary>
        /// Gets or sets the VolumeId of the Cache Volume to be controlled.
        /// </summary>
        public UInt32 VolumeId { get; set; }
        /// <summary>
        /// Gets or sets the mode that the NVCache instance should be changed to.
        /// </summary>
        public NVCacheMode NewMode { get; set; }
    }
}
