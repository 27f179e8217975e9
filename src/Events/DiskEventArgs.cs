#region Using Declarations

using System;
using System.Collections.Generic;
using System.Globalization;

using PSI;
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
        public DiskData AffectedDisk { get; private set; }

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
        public DiskEventArgs(EventSeverity severity, PsiSystemDataModel data, DiskEventType type, DiskData disk)
            : base(severity, data)
        {
            // PortName starts as a localized default and keeps it unless the whole chain below
            // resolves to a port with a SCSI bus number. A null snapshot, a disk with no end
            // device, a missing controller or an empty port list all leave the default.
            this.EventType = type;
            this.PortName = L10N.IAStorUtil.UT_1_0_58;
            this.AffectedDisk = disk;

            if (data != null)
            {
                EndDeviceData edata = data.GetEndDeviceForDisk(disk);

                if (edata != null)
                {
                    ControllerData ctlrdata = data.GetControllerForEndDevice(edata);

                    if (ctlrdata != null)
                    {
                        List<PortData> portdata = null;

                        // PCIe controllers report ports through the controller, while others
                        // report them through the end device. Using the wrong lookup for the
                        // controller type may return no ports and leave the default name.
                        if (ctlrdata.ControllerType == ControllerDomain.PCIe)
                        {
                            portdata = data.GetControllerPortsForEndDevice(edata);
                        }
                        else
                        {
                            portdata = data.GetPortsForEndDevice(edata);
                        }

                        if (portdata != null && portdata.Count > 0)
                        {
                            // Only the first port is used even if the end device reports several,
                            // so the order of the returned list decides the name.
                            PortData pdata = portdata[0]; // grab the first port only
                            if (pdata != null)
                            {
                                if (pdata.ScsiBus != null)
                                {
                                    // The bus number is formatted with the current culture, so the
                                    // name shown can differ between locales.
                                    this.PortName = pdata.ScsiBus.Value.ToString(CultureInfo.CurrentCulture);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
