using System;
using IAStorCommon;

namespace IAStorUtil.StorageAction
{
    /// <summary>
    /// Break the SSD and HDD apart, changing the SSD to working on just general system caching
    /// </summary>
    [Serializable]
    public sealed class VolumeDisassociateNvm : BaseAction
    {
        /// <summary>
        /// Volume Table Handle
        /// </summary>
        public uint Handle { get; private set; }

        /// <summary>
        /// Takes the volume table handle, not the disk or NVM handle; the handle is fixed once
        /// built.
        /// </summary>
        public VolumeDisassociateNvm( uint volumeHandle)
        {
            Handle = volumeHandle;
        }
    }
}
