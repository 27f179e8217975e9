#region Using Declarations

using System;

#endregion

namespace IAStorUtil.Events
{
    /// <summary>
    /// Base of the storage notifications: how serious the change is, and the snapshot it was
    /// found in.
    /// </summary>
    public class BaseEventArgs : EventArgs
    {
        /// <summary>
        /// Severity of the event.
        /// </summary>
        public EventSeverity Severity { get; private set; }

        /// <summary>
        /// Snapshot of the storage configuration the event was found in.
        /// </summary>
        public SystemData Data { get; private set; }

        /// <summary>
        /// Constructor for BaseEventArgs.
        /// </summary>
        /// <param name="severity">Severity of the event.</param>
        /// <param name="data">Snapshot of current storage configuration.</param>
        public BaseEventArgs(EventSeverity severity, SystemData data)
        {
            this.Severity = severity;
            this.Data = data;
        }
    }
}
