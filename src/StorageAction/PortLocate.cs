using System;

namespace IAStorUtil.StorageAction
{
    [Serializable]
    public sealed class PortLocate : BaseAction
    {
        public PortLocate(UInt32 handle)
        {
            Handle = handle;
        }

        /// <summary>
        /// Set only by the constructor, so each instance keeps the handle it was created with.
        /// </summary>
        public UInt32 Handle { get; private set; }
    }
}
