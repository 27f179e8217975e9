#region Using Declarations

using System;

using StorageCommon;

#endregion

namespace IAStorUtil.Events
{
    /// <summary>
    /// Represents notifications of changes in volumes.
    /// </summary>
    public class VolumeEventArgs : BaseEventArgs
    {
        /// <summary>
        /// Type of event being reported.
        /// </summary>
        public VolumeEventType EventType { get; private set; }

        /// <summary>
        /// Object with volume data.
        /// </summary>
        public VolumeTable VolumeData { get; private set; }

        /// <summary>
        /// Constructor for VolumeEventArgs.
        /// </summary>
        /// <param name="severity">Severity of the event.</param>
        /// <param name="data">Snapshot of current storage configuration.</param>
        /// <param name="type">Type of Volume event.</param>
        /// <param name="volume">Object with volume data.</param>
        public VolumeEventArgs(EventSeverity severity, SystemData data, VolumeEventType type, VolumeTable volume)
            : base(severity, data)
        {
            // Type and volume are stored unchecked. VolumeData may be null, and unlike disk
            // events, nothing here is derived from the configuration snapshot.
            this.EventType = type;
            this.VolumeData = volume;
        }
    }
}
