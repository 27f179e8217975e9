/*
 * Serializable storage action that marks a disk as journaling, carrying only its handle.
 */
using System;

namespace IAStorUtil.StorageAction
{
    [Serializable]
    public sealed class DiskMarkAsJournaling : BaseAction
    {
        public DiskMarkAsJournaling(uint handle)
        {
            Handle = handle;
        }

        public uint Handle { get; private set; }
    }
}
