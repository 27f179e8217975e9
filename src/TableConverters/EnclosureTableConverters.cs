using PSI;
using System.Collections.Generic;
using System.Globalization;

namespace IAStorUtil.TableConverters
{
    /// <summary>
    /// Enclosure table converters.
    /// </summary>
    public sealed class EnclosureTableConverters
    {
        /// <summary>
        /// Static-only helper class; the private constructor means it is never instantiated.
        /// </summary>
        private EnclosureTableConverters()
        {
        }

        /// <summary>
        /// Gets the enclosure location display.
        /// </summary>
        /// <param name="systemData">The system data.</param>
        /// <param name="et">The enclosure.</param>
        /// <param name="rt">Enclosure routing device object.</param>
        /// <returns>The enclosure location.</returns>
        public static string GetEnclosureLocationDisplay(PsiSystemDataModel systemData, EnclosureData et, RoutingDeviceData rt)
        {
            // Any missing input yields the shared fallback text rather than throwing, so table
            // cells always get a string.
            if (systemData == null || et == null || rt == null)
            {
                return L10N.IAStorUtil.UT_1_0_58;
            }

            ControllerData controllerData = systemData.GetControllerForRoutingDevice(rt);
            if (controllerData == null)
            {
                return L10N.IAStorUtil.UT_1_0_58;
            }

            // The SCSI host number stands in as the port number; when it has no value, the
            // fallback text is used in its place, giving e.g. "SATA Port" followed by that text.
            string scsiPort = rt.ScsiHost.HasValue ? rt.ScsiHost.Value.ToString(CultureInfo.CurrentCulture) : L10N.IAStorUtil.UT_1_0_58;

            // Direct attachment is checked first, so a routing device that is both controller
            // attached and has an enclosure ID is shown without the enclosure part.
            if (rt.IsControllerAttached)
            {
                // If it is directly attached, the location is the SATA Port it was connected to
                // Ex. "SATA Port 1"
                return string.Format(CultureInfo.CurrentCulture, "{0} {1}", L10N.IAStorUtil.UT_3_0_6, scsiPort);
            }
            else if (rt.EnclosureID.HasValue)
            {
                // If it is attached to an Enclosure, the location is the SATA Port and the parent enclosure key
                // Ex. "SATA Port 3, Enclosure 1"
                return string.Format(CultureInfo.CurrentCulture, "{0} {1}, {2} {3}", L10N.IAStorUtil.UT_3_0_6, scsiPort, L10N.IAStorUtil.UT_3_0_15, et.ParentEnclosureKey);
            }

            // Reached when the device is neither controller attached nor tied to an enclosure ID.
            return L10N.IAStorUtil.UT_1_0_58;
        }

        /// <summary>
        /// Gets the enclosure disks number.
        /// </summary>
        /// <param name="sysData">The system data.</param>
        /// <param name="et">The enclosure object.</param>
        /// <returns>The expected number of disks.</returns>
        public static int GetEnclosureDisksNumber(PsiSystemDataModel sysData, EnclosureData et)
        {
            int numDisks = 0;

            // Zero rather than an error when inputs are missing; a null disk list from the model
            // also counts as zero.
            if (sysData == null || et == null)
            {
                return numDisks;
            }

            List<DiskData> attachedDisks = sysData.GetDisksForEnclosure(et);

            if (attachedDisks != null)
            {
                numDisks = attachedDisks.Count;
            }

            return numDisks;
        }

        /// <summary>
        /// Gets the enclosure direct attached disks.
        /// </summary>
        /// <param name="sysData">The system data.</param>
        /// <param name="et">The enclosure object.</param>
        /// <returns>A list of enclosure attached disks.</returns>
        public static List<DiskData> GetEnclosureDirectAttachedDisks(PsiSystemDataModel sysData, EnclosureData et)
        {
            List<DiskData> enclosureAttachedDisks = new List<DiskData>();

            if (sysData == null || et == null)
            {
                return enclosureAttachedDisks;
            }

            // Unlike the count method, this result is iterated without a null check, so a null
            // list from the model would throw here.
            List<DiskData> attachedDisks = sysData.GetDisksForEnclosure(et);

            foreach (var attachedDisk in attachedDisks)
            {
                // Keeps only disks whose own enclosure equals this enclosure's ID, so disks the
                // model returns for other enclosures are dropped; e.g. 5 returned with 2 matching
                // gives 2.
                if ((attachedDisk.Enclosure != null) && (attachedDisk.Enclosure == et.EnclosureID))
                {
                    enclosureAttachedDisks.Add(attachedDisk);
                }
            }

            return enclosureAttachedDisks;
        }

        /// <summary>
        /// Gets the enclosure manufacturer display.
        /// </summary>
        /// <param name="systemData">The system data.</param>
        /// <param name="et">The enclosure.</param>
        /// <returns>The enclosure manufacturer id.</returns>
        public static string GetEnclosureManufacturerDisplay(PsiSystemDataModel systemData, EnclosureData et)
        {
            if (systemData == null || et == null)
            {
                return L10N.IAStorUtil.UT_1_0_58;
            }

            // Trim is called before the null check, so a null VendorInfo throws; for generated
            // enclosures, blank or whitespace-only vendor text gets the generated-enclosure text
            // instead.
            if (et.IsGenerated && string.IsNullOrEmpty(et.VendorInfo.Trim()))
            {
                return L10N.IAStorUtil.UT_3_0_57;
            }

            return et.VendorInfo;
        }

        /// <summary>
        /// Gets the enclosure number of slots.
        /// </summary>
        /// <param name="systemData">The system data.</param>
        /// <param name="et">The enclosure.</param>
        /// <returns>The enclosure number of slots.</returns>
        public static string GetEnclosureNumberOfSlots(PsiSystemDataModel systemData, EnclosureData et)
        {
            if (systemData == null || et == null)
            {
                return L10N.IAStorUtil.UT_1_0_58;
            }

            // Only generated enclosures get the substitute text for a missing slot count; for
            // others a missing value formats as an empty string.
            if (et.IsGenerated)
            {
                if (!et.NumberOfSlots.HasValue)
                {
                    return L10N.IAStorUtil.UT_3_0_57;
                }
            }

            // Nullable ToString uses the current culture and yields an empty string when no value
            // is set.
            return et.NumberOfSlots.ToString();
        }

        /// <summary>
        /// Gets the enclosure product revision.
        /// </summary>
        /// <param name="systemData">The system data.</param>
        /// <param name="et">The enclosure.</param>
        /// <returns>Enclosure product revision.</returns>
        public static string GetEnclosureProductRev(PsiSystemDataModel systemData, EnclosureData et)
        {
            if (systemData == null || et == null)
            {
                return L10N.IAStorUtil.UT_1_0_58;
            }

            // Same rule as the manufacturer: whitespace-only revision on a generated enclosure
            // gets substitute text, and a null ProductRev throws at Trim.
            if (et.IsGenerated && string.IsNullOrEmpty(et.ProductRev.Trim()))
            {
                return L10N.IAStorUtil.UT_3_0_57;
            }

            return et.ProductRev;
        }

        /// <summary>
        /// Gets the enclosure model number.
        /// </summary>
        /// <param name="systemData">The system data.</param>
        /// <param name="et">The enclosure.</param>
        /// <returns>The enclosure model number.</returns>
        public static string GetEnclosureModelNumber(PsiSystemDataModel systemData, EnclosureData et)
        {
            if (systemData == null || et == null)
            {
                return L10N.IAStorUtil.UT_1_0_58;
            }

            // Generated enclosures never show ProductId, even if one is set.
            if (et.IsGenerated)
            {
                return L10N.IAStorUtil.UT_3_0_57;
            }

            return et.ProductId;
        }
    }
}
