using IAStorUtil;

namespace IAStorUtil.Events
{
    /// <summary>
    /// Kinds of change notice raised for the cache device; the mode values describe the caching
    /// mode the device is now in or moving between.
    /// </summary>
    public enum NvmEventType
    {
        /// <summary>
        /// M2 off
        /// </summary>
        NvmOff,

        /// <summary>
        /// M2 in enhanced mode
        /// </summary>
        NvmEnhanced,

        /// <summary>
        /// M2 in maximized mode
        /// </summary>
        NvmMaximized,

        /// <summary>
        /// M2 hot plugged
        /// </summary>
        NvmHotPlugged,

        /// <summary>
        /// From maximized mode to enhanced mode
        /// </summary>
        NvmMaximizeToEnhanced,

        /// <summary>
        /// From maximized mode to off
        /// </summary>
        NvmMaximizeToOff,

        /// <summary>
        /// M2 is failing. SSD still usable.
        /// </summary>
        NvmFailing,

        /// <summary>
        /// M2 had failed. SSD not usable.
        /// </summary>
        NvmFailed,       
    }


    /// <summary>
    /// Event data pairing the kind of cache change with the device record it concerns; both are
    /// fixed at construction.
    /// </summary>
    public class NvmEventArgs : BaseEventArgs
    {
        public NvmEventType EventType { get; private set; }

        public NvmTable Nvm { get; private set; }

        /// <summary>
        /// The record is held as passed, so readers see later changes made to that same object.
        /// </summary>
        public NvmEventArgs(EventSeverity severity, SystemData data,
            NvmEventType type, NvmTable nvm)
            : base(severity, data)
        {
            EventType = type;
            Nvm = nvm;
        }
    }
}
