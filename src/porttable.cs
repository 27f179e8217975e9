using System;
using System.Globalization;
using System.Xml.Serialization;

namespace IAStorUtil
{
    /// <summary>
    /// Representation of a SATA port.
    /// </summary>
    [Serializable]
    public class PortTable : BaseTable
    {
        private uint mId;
        private uint mControllerId;
        private uint mParentPortId;
        private string mPortName;
        private bool mIsInternal;
        private bool mHotPlugCapable;
        private bool mInterlock;
        private bool mColdPresenceDetect;
        private bool mPopulated;
        private bool mMultiplierAttached;
        private byte mScsiPort;
        private byte mScsiDevice;
        private byte mScsiLun;
        private byte mScsiController;

        /// <summary>
        /// Overrides the standard ToString method.
        /// </summary>
        /// <returns>A user displayable string.</returns>
        public override string ToString()
        {
            // Invariant culture keeps the Id digits the same under every locale. For example,
            // PortName "Port4" with Id 3 gives "Port4(3)".
            return string.Format(CultureInfo.InvariantCulture, "{0}({1})", PortName, Id);
        }

        /// <summary>
        /// Gets or sets the ID of the controller this port is connected to.
        /// </summary>
        public uint ControllerId
        {
            get { return mControllerId; }
            // The setters from here through Populated do not call CheckLock. The SCSI and
            // MultiplierAttached setters further down do.
            set { mControllerId = value; }
        }

        /// <summary>
        /// Gets or sets the ID of the  port that is the multiplier that this
        /// port is connected to.  If no multiplier, this is set to the Uint32.MaxValue,
        /// which is 4294967295.
        /// </summary>
        public uint ParentPortId
        {
            get { return mParentPortId; }
            set { mParentPortId = value; }
        }

        /// <summary>
        /// Gets or sets the name of the port (e.g. "Port4").
        /// </summary>
        public string PortName
        {
            get { return mPortName; }
            set { mPortName = value; }
        }

        /// <summary>
        /// Gets or sets whether the port is internal.
        /// </summary>
        public bool IsInternal
        {
            get { return mIsInternal; }
            set { mIsInternal = value; }
        }

        /// <summary>
        /// Gets or sets whether the port is hotpluggable.
        /// </summary>
        public bool HotPlugCapable
        {
            get { return mHotPlugCapable; }
            set { mHotPlugCapable = value; }
        }

        /// <summary>
        /// Gets or sets whether the port has an interlock.
        /// </summary>
        public bool Interlock
        {
            get { return mInterlock; }
            set { mInterlock = value; }
        }

        /// <summary>
        /// Gets or sets whether the port has cold presence detection.
        /// </summary>
        public bool ColdPresenceDetect
        {
            get { return mColdPresenceDetect; }
            set { mColdPresenceDetect = value; }
        }

        /// <summary>
        /// Gets or sets whether the port has a device connected to it.
        /// </summary>
        public bool Populated
        {
            get { return mPopulated; }
            set { mPopulated = value; }
        }

        /// <summary>
        /// Gets or sets the SCSI port info of the port.
        /// </summary>
        public byte ScsiPort
        {
            get { return mScsiPort; }
            set 
            { 
                CheckLock(); 
                mScsiPort = value; 
            }
        }

        /// <summary>
        /// Gets or sets the SCSI device info of the port.
        /// </summary>
        public byte ScsiDevice
        {
            get { return mScsiDevice; }
            set 
            { 
                CheckLock(); 
                mScsiDevice = value;
            }
        }

        /// <summary>
        /// Gets or sets the SCSI controller info of the port.
        /// </summary>
        public byte ScsiController
        {
            get { return mScsiController; }
            set 
            { 
                CheckLock(); 
                mScsiController = value;
            }
        }

        /// <summary>
        /// Gets or sets the LUN of the port.
        /// </summary>
        public byte ScsiLun
        {
            get { return mScsiLun; }
            set 
            { 
                CheckLock(); 
                mScsiLun = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the port has a multiplier attached.
        /// </summary>
        public bool MultiplierAttached
        {
            get { return mMultiplierAttached; }
            set 
            { 
                CheckLock(); 
                mMultiplierAttached = value;
            }
        }

        /// <summary>
        /// Copies the values of the changed object properties to this port.
        /// </summary>
        /// <param name="updatedTable">The port containing updated values.</param>
        public void Update(PortTable updatedTable)
        {
            // Same copy-only-if-changed rule as the other tables, with one notice per changed
            // value. A null updatedTable throws here.
            if (mId != updatedTable.Id)
            {
                mId = updatedTable.Id;
                OnPropertyChanged("Id");
            }
            if (mControllerId != updatedTable.ControllerId)
            {
                mControllerId = updatedTable.ControllerId;
                OnPropertyChanged("ControllerId");
            }
            if (mParentPortId != updatedTable.ParentPortId)
            {
                mParentPortId = updatedTable.ParentPortId;
                OnPropertyChanged("ParentPortId");
            }
            // These branches assign through the properties. Their setters skip CheckLock, so the
            // effect is the same as writing the fields directly.
            if (PortName != updatedTable.PortName)
            {
                PortName = updatedTable.PortName;
                OnPropertyChanged("PortName");
            }
            if (IsInternal != updatedTable.IsInternal)
            {
                IsInternal = updatedTable.IsInternal;
                OnPropertyChanged("IsInternal");
            }
            if (HotPlugCapable != updatedTable.HotPlugCapable)
            {
                HotPlugCapable = updatedTable.HotPlugCapable;
                OnPropertyChanged("HotPlugCapable");
            }
            if (Interlock != updatedTable.Interlock)
            {
                Interlock = updatedTable.Interlock;
                OnPropertyChanged("Interlock");
            }
            if (ColdPresenceDetect != updatedTable.ColdPresenceDetect)
            {
                ColdPresenceDetect = updatedTable.ColdPresenceDetect;
                OnPropertyChanged("ColdPresenceDetect");
            }
            if (mPopulated != updatedTable.Populated)
            {
                mPopulated = updatedTable.Populated;
                OnPropertyChanged("Populated");
            }
            // The SCSI fields are written directly here because their setters call CheckLock and
            // Update does not.
            if (mScsiPort != updatedTable.ScsiPort)
            {
                mScsiPort = updatedTable.ScsiPort;
                OnPropertyChanged("ScsiPort");
            }
            if (mScsiDevice != updatedTable.ScsiDevice)
            {
                mScsiDevice = updatedTable.ScsiDevice;
                OnPropertyChanged("ScsiDevice");
            }
            if (mScsiController != updatedTable.ScsiController)
            {
                mScsiController = updatedTable.ScsiController;
                OnPropertyChanged("ScsiController");
            }
            if (mScsiLun != updatedTable.ScsiLun)
            {
                mScsiLun = updatedTable.ScsiLun;
                OnPropertyChanged("ScsiLun");
            }
            if (mMultiplierAttached != updatedTable.MultiplierAttached)
            {
                mMultiplierAttached = updatedTable.MultiplierAttached;
                OnPropertyChanged("MultiplierAttached");
            }
        }
    }
}
