#region Using Declarations

using System.Collections.ObjectModel;

#endregion

namespace IAStorUtil.Events
{
    /// <summary>
    /// Represents notifications of changes in disks and volumes at the same time.
    /// </summary>
    public class ComprehensiveEventArgs : BaseEventArgs
    {
        /// <summary>
        /// Get the Disk event(s).
        /// </summary>
        public ReadOnlyCollection<DiskEventArgs> DiskEvents { get; private set; }

        /// <summary>
        /// Get the Volume event(s).
        /// </summary>
        public ReadOnlyCollection<VolumeEventArgs> VolumeEvents { get; private set; }

        /// <summary>
        /// Get the NVC event(s).
        /// </summary>
        public ReadOnlyCollection<NvcEventArgs> NvcEvents { get; private set; }

        /// <summary>
        /// Constructor for ComprehensiveEventArgs.
        /// </summary>
        /// <param name="severity">Severity of the event.</param>
        /// <param name="data">Snapshot of current storage configuration.</param>
        /// <param name="diskEvents">Disk event(s).</param>
        /// <param name="volumeEvents">Volume event(s).</param>
        /// <param name="nvcEvents">NVC event(s).</param>
        public ComprehensiveEventArgs(EventSeverity severity, SystemData data, ReadOnlyCollection<DiskEventArgs> diskEvents, ReadOnlyCollection<VolumeEventArgs> volumeEvents, ReadOnlyCollection<NvcEventArgs> nvcEvents)
            : base(severity, data)
        {
            // The collections are stored as given and may be null or empty. Callers reading disk,
            // volume and NVC events together should handle either case, since nothing here checks
            // them.
            this.DiskEvents = diskEvents;
            this.VolumeEvents = volumeEvents;
            this.NvcEvents = nvcEvents;
        }
    }
}
