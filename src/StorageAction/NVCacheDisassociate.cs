using System;

namespace IAStorUtil.StorageAction
{
    /// <summary>
    /// Serializable representation of an NVCache disassociation command
    /// </summary>
    [Serializable]
    public sealed class NVCacheDisassociate : BaseAction
    {
        /// <summary>
        /// Property to retrieve the handle of the volume to disassociate
        /// </summary>
        public uint Handle { get; private set; }

        /// <summary>
        /// Constructor to this Action class
        /// </summary>
        /// <param name="nvcVolHandle">Handle of the volume to disassociate</param>
        public NVCacheDisassociate(uint nvcVolHandle)
        {
            // The setter is private, so the handle is fixed once the action is built.
            Handle = nvcVolHandle;
        }
    }
}
