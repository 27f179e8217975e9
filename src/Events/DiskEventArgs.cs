#region Using Declarations

using System;
using System.Collections.Generic;
using System.Globalization;

using StorageCommon;

#endregion

namespace IAStorUtil.Events
{
    /// <summary>
    /// Represents notifications of changes in disks.
    /// </summary>
    public class DiskEventArgs : BaseEventArgs
    {
        /// <summary>
        /// Type of event being reported.
        /// </summary>
        public DiskEventType EventType { get; private set; }

        /// <summary>
        /// Object with disk data.
        /// </summary>
        public DiskTable AffectedDisk { get; private set; }

        /// <summary>
        /// Get port name for device
        /// </summary>
        public string PortName { get; set; }

        /// <summary>
        /// Constructor for DiskEventArgs.
        /// </summary>
        /// <param name="severity">Severity of the event.</param>
        /// <param name="data">Snapshot of current storage configuration.</param>
        /// <param name="type">Type of Disk event.</param>
        /// <param name="disk">Object with disk data.</param>
        public DiskEventArgs(EventSeverity severity, SystemData data, DiskEventType type, DiskTable disk)
            : base(severity, data)
        {
            // PortName starts as a localized default and keeps it unless the snapshot holds the
            // port the disk is on. A null snapshot or a port id not in the snapshot leave the
            // default.
            this.EventType = type;
            this.PortName = L10N.IAStorUtil.UT_1_0_58;
            this.AffectedDisk = disk;

            if (data != null)
            {
                PortTable pdata = data.GetPortById(disk.PortId);
                if (pdata != null)
                {
                    // The port number is formatted with the current culture, so the name shown
                    // can differ between locales.
                    this.PortName = pdata.ScsiPort.ToString(CultureInfo.CurrentCulture);
                }
            }
        }
    }
}
