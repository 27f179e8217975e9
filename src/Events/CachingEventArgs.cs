#region Using Declarations

using System;
using System.Diagnostics.CodeAnalysis;

using StorageCommon;

#endregion

namespace IAStorUtil.Events
{
    /// <summary>
    /// Represents notifications of changes in cache volumes.
    /// </summary>
    public class CachingEventArgs : BaseEventArgs
    {
        /// <summary>
        /// Type of event being reported.
        /// </summary>
        public NvcEventType EventType { get; private set; }

        /// <summary>
        /// Object with cache volume data
        /// </summary>
        public NVCacheTable NvcData { get; private set; }


        /// <summary>
        /// Constructor for CachingEventArgs.
        /// </summary>
        /// <param name="severity">Severity of the event.</param>
        /// <param name="data">Snapshot of current storage configuration.</param>
        /// <param name="type">Type of Caching event.</param>
        /// <param name="nvc">Object with cache volume data</param>
        public CachingEventArgs(EventSeverity severity, SystemData data, NvcEventType type, NVCacheTable nvc)
            : base(severity, data)
        {
            // Event type and cache volume data are stored unchecked, so NvcData may be null for
            // event types that carry no volume. Consumers should branch on EventType before
            // reading it.
            this.EventType = type;
            this.NvcData = nvc;
        }
    }
}
