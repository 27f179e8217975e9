namespace IAStorUtil.Events
{
    /// <summary>
    /// NvcEventArgs is used to transmit information about new nvcache events that have occured.
    /// </summary>
    public class NvcEventArgs : BaseEventArgs
    {
        /// <summary>
        /// Constructor for creating an event containing severity, type, and a nvcachetable
        /// representing the nvcache in which the event occured. 
        /// </summary>
        public NvcEventArgs(EventSeverity severity, SystemData data, NvcEventType type, NVCacheTable nvc) : base (severity, data) 
        { 
            // Properties have private setters, so the event data cannot change after it is built.
            this.EventType = type;
            this.Nvc = nvc;
        }

        /// <summary>
        /// The NvcEventType for this specific event
        /// </summary>
        public NvcEventType EventType { get; private set; }
        /// <summary>
        /// The NVCacheTable for the nvcache instance in which the event occured.
        /// </summary>
        public NVCacheTable Nvc { get; private set; }
    }
}
