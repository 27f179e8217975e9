using System;
using IAStorCommon;

namespace IAStorUtil.StorageAction
{
    /// <summary>
    /// Break the SSD and HDD apart, changing the SSD to working on just general system caching
    /// </summary>
    [Serializable]
    public sealed class DiskDisassociateNvm : BaseAction
    {
        /// <summary>
        /// Disk Table Handle
        /// </summary>
        public uint Handle { get; private set; }

        /// <summary>
        /// Takes the disk table handle, not an NVM handle; the handle is fixed once built.
        /// </summary>
        public DiskDisassociateNvm(uint diskHandle)
        {
            Handle = diskHandle;
        }
    }
}
