#region Using Declarations

using System.Collections.ObjectModel;

using PSI;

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
        /// Constructor for ComprehensiveEventArgs.
        /// </summary>
        /// <param name="severity">Severity of the event.</param>
        /// <param name="data">Snapshot of current storage configuration.</param>
        /// <param name="diskEvents">Disk event(s).</param>
        /// <param name="volumeEvents">Volume event(s).</param>
        public ComprehensiveEventArgs(EventSeverity severity, PsiSystemDataModel data, ReadOnlyCollection<DiskEventArgs> diskEvents, ReadOnlyCollection<VolumeEventArgs> volumeEvents)
            : base(severity, data)
        {
            // Both collections are stored as given and may be null or empty. Callers reading disk
            // and volume events together should handle either case, since nothing here checks
            // them.
            this.DiskEvents = diskEvents;
            this.VolumeEvents = volumeEvents;
        }
    }
}
