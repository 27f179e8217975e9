using System;
using IAStorCommon;

namespace IAStorUtil.StorageAction
{
    /// <summary>
    /// Break the SSD and HDD apart, changing the SSD to working on just general system caching
    /// </summary>
    [Serializable]
    public sealed class NvmDisassociate : BaseAction
    {
        /// <summary>
        /// NVMTable Handle
        /// </summary>
        public uint Handle { get; private set; }

        /// <summary>
        /// Takes the NVM table handle; the handle is fixed once built.
        /// </summary>
        public NvmDisassociate( uint nvmHandle )
        {
            Handle = nvmHandle;
        }
    }
}
