using PSI;
using StorageCommon;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace IAStorUtil.TableConverters
{
    /// <summary>
    /// Static utility class used change non-displayable values to displayable values
    /// </summary>
    public sealed class ControllerTableConverters
    {
        /// <summary>
        /// INTEL_CORPORATION_ID
        /// </summary>
        private const int INTEL_CORPORATION_ID = 0x8086;

        /// <summary>
        /// Dictionary to convert a vendor id that is not an enum to values that are enums
        /// </summary>
        private static readonly Dictionary<int, String> VendorIdToFriendlyName = new Dictionary<int, String>(){
            {0x8086, IAStorUtil.L10N.IAStorUtil.UT_1_0_101}
        };
        
        /// <summary>
        /// Private Constructor to prevent creation
        /// </summary>
        private ControllerTableConverters()
        {
        }

        /// <summary>
        /// Create a controller status displayable text
        /// </summary>
        /// <param name="sysData">System data</param>
        /// <param name="ct">Controller object</param>
        /// <returns>Controller status</returns>
        public static string GetControllerStatusDisplay(PsiSystemDataModel sysData, ControllerData ct)
        {
            // Missing input shows the same fallback text as an unrecognised status, rather than
            // throwing.
            if (sysData == null || ct == null)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_58;
            }

            // Retrieve status enum
            var status = sysData.GetControllerStatus(new List<ControllerData>() { ct });

            // Status is computed over a one-element list, so the result reflects only this
            // controller.
            if (status.Status == StorageStatusDomain.Error)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_3_0_14;
            }
            else if (status.Status == StorageStatusDomain.Healthy)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_65;
            }
            else if (status.Status == StorageStatusDomain.Warning)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_3_0_13;
            }

            // Any status other than Error, Healthy or Warning falls through to the fallback text.
            return IAStorUtil.L10N.IAStorUtil.UT_1_0_58;
        }

        /// <summary>
        /// Create a controller type displayable text
        /// </summary>
        /// <param name="ct">Controller object</param>
        /// <returns>Controller type</returns>
        public static string GetControllerTypeDisplay(ControllerData ct)
        {
            if (ct == null)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_58;
            }

            // Retrieve controller type enum
            var controllerType = ct.ControllerType;

            // Only IMSM controllers get a type label; every other type shows the fallback text.
            if (controllerType == ControllerDomain.IMSM)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_3_0_2;
            }

            return IAStorUtil.L10N.IAStorUtil.UT_1_0_58;
        }

        /// <summary>
        /// Create a controller type displayable text for system report
        /// </summary>
        /// <param name="ct">Controller object</param>
        /// <returns>Controller type</returns>
        public static string GetControllerTypeDisplayForSystemReport(ControllerData ct)
        {
            if (ct == null)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_58;
            }

            // Retrieve controller type enum
            var controllerType = ct.ControllerType;

            // Same check as GetControllerTypeDisplay, but with the report wording for IMSM.
            if (controllerType == ControllerDomain.IMSM)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_3_0_50;
            }

            return IAStorUtil.L10N.IAStorUtil.UT_1_0_58;
        }

        /// <summary>
        /// Create a controller mode displayable text
        /// </summary>
        /// <param name="sysData">System data</param>
        /// <param name="ct">Controller object</param>
        /// <returns>Controller mode</returns>
        public static string GetControllerModeDisplay(PsiSystemDataModel sysData, ControllerData ct)
        {
            if (sysData == null || ct == null)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_58;
            }

            // Retrieve if feature is enabled or not
            if (sysData.IsFeatureSupported(SystemFeaturesDomain.FIRMWARE_TELEMETRY, ct))
            {
                return IAStorUtil.L10N.IAStorUtil.UT_3_0_12;
            }

            return IAStorUtil.L10N.IAStorUtil.UT_3_0_10;
        }

        /// <summary>
        /// Create a controller read patrol displayable text
        /// </summary>
        /// <param name="ct">Controller object</param>
        /// <returns>Controller read patrol</returns>
        public static string GetControllerReadPatrolDisplay(ControllerData ct)
        {
            if (ct == null)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_58;
            }

            // Retrieve if read patrol is enabled or not
            if (ct.IsReadPatrolEnabled.HasValue && ct.IsReadPatrolEnabled.Value)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_99;
            }

            return IAStorUtil.L10N.IAStorUtil.UT_3_0_38;
        }

        /// <summary>
        /// Create a controller auto rebuild displayable text
        /// </summary>
        /// <param name="ct">Controller object</param>
        /// <returns>Controller auto rebuild</returns>
        public static string GetControllerAutoRebuildDisplay(ControllerData ct)
        {
            if (ct == null)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_58;
            }

            // Retrieve if controller supports auto rebuild or not
            if (ct.IsRohiEnabled.HasValue && ct.IsRohiEnabled.Value)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_99;
            }

            return IAStorUtil.L10N.IAStorUtil.UT_3_0_38;
        }

        /// <summary>
        /// Create a controller location displayable text
        /// </summary>
        /// <param name="ct">Controller object</param>
        /// <returns>Controller location</returns>
        public static string GetControllerLocationDisplay(ControllerData ct)
        {
            if (ct == null)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_58;
            }

            // Return BUS.LUN.TARGET location
            return string.Format(
                CultureInfo.CurrentCulture,
                IAStorUtil.L10N.IAStorUtil.UT_3_0_11,
                ct.ScsiBus ?? 0,
                ct.ScsiLun ?? 0,
                ct.ScsiTarget ?? 0
            );
        }

        /// <summary>
        /// Create a controller volumes number displayable text
        /// </summary>
        /// <param name="sysData">System data</param>
        /// <param name="ct">Controller object</param>
        /// <returns>Controller volumes number</returns>
        public static int GetControllerVolumesNumber(PsiSystemDataModel sysData, ControllerData ct)
        {
            int volumesNumber = 0;

            if (sysData == null || ct == null)
            {
                return volumesNumber;
            }

            // Retrieve volumes attached to controller
            var volumes = sysData.GetVolumesForControler(ct);
            // A null volume list counts as zero volumes.
            if (volumes != null)
            {
                volumesNumber = volumes.Count;
            }

            // Return volumes number attached to controller
            return volumesNumber;
        }

        /// <summary>
        /// Create a controller spare disks displayable text
        /// </summary>
        /// <param name="sysData">System data</param>
        /// <param name="ct">Controller object</param>
        /// <returns>Controller spare disks</returns>
        public static List<DiskData> GetControllerSpareDisks(
            PsiSystemDataModel sysData,
            ControllerData ct
        )
        {
            var spareDisks = new List<DiskData>();

            // Missing input gives an empty list, never null, so callers can count it directly.
            if (sysData == null || ct == null)
            {
                return spareDisks;
            }

            // Retrieve all disks attached to controller
            var disks = sysData.GetDisksForController(ct);

            // Iterate through all disks
            foreach (var disk in disks)
            {
                // Retrieve disk usage
                var diskUsage = disk.Usage;

                // Add disk to list if disk is a spare
                if (diskUsage == DiskUsageDomain.HOTSPARE)
                {
                    spareDisks.Add(disk);
                }
            }

            // Return spare disks present on controller
            return spareDisks;
        }

        /// <summary>
        /// Create a controller spare disks number displayable text
        /// </summary>
        /// <param name="sysData">System data</param>
        /// <param name="ct">Controller object</param>
        /// <returns>Controller spare disks number</returns>
        public static int GetControllerSpareDisksNumber(PsiSystemDataModel sysData, ControllerData ct)
        {
            int spareDisksNumber = 0;

            if (sysData == null || ct == null)
            {
                return spareDisksNumber;
            }

            // Retrieve spare disks attached to controller
            var spareDisks = GetControllerSpareDisks(sysData, ct);
            // GetControllerSpareDisks never returns null, so this check never changes the result.
            if (spareDisks != null)
            {
                spareDisksNumber = spareDisks.Count;
            }

            // Return spare disks number present on controller
            return spareDisksNumber;
        }

        /// <summary>
        /// Create a controller available disks displayable text
        /// </summary>
        /// <param name="sysData">System data</param>
        /// <param name="ct">Controller object</param>
        /// <returns>Controller available disks</returns>
        public static List<DiskData> GetControllerAvailableDisks(
            PsiSystemDataModel sysData,
            ControllerData ct
        )
        {
            var availableDisks = new List<DiskData>();

            // Missing input gives an empty list, never null.
            if (sysData == null || ct == null)
            {
                return availableDisks;
            }

            // Retrieve all disks attached to controller
            var disks = sysData.GetDisksForController(ct);

            // Iterate through all disks
            foreach (var disk in disks)
            {
                // Retrieve disk usage
                var diskUsage = disk.Usage;

                // Add disk to list if disk is a available
                if (diskUsage != DiskUsageDomain.HOTSPARE && 
                    diskUsage != DiskUsageDomain.Unknown)
                {
                    availableDisks.Add(disk);
                }
            }

            // Return available disks present on controller
            return availableDisks;
        }

        /// <summary>
        /// Create a controller available disk number displayable text
        /// </summary>
        /// <param name="sysData">System data</param>
        /// <param name="ct">Controller object</param>
        /// <returns>Controller available disks number</returns>
        public static int GetControllerAvailableDisksNumber(PsiSystemDataModel sysData, ControllerData ct)
        {
            int availableDisksNumber = 0;

            if (sysData == null || ct == null)
            {
                return availableDisksNumber;
            }

            // Retrieve available disks attached to controller
            var availableDisks = GetControllerAvailableDisks(sysData, ct);
            // GetControllerAvailableDisks never returns null, so this check never changes the
            // result.
            if (availableDisks != null)
            {
                availableDisksNumber = availableDisks.Count;
            }

            // Return available disks number present on controller
            return availableDisksNumber;
        }

        /// <summary>
        /// Create a controller direct attached disks displayable text
        /// </summary>
        /// <param name="sysData">System data</param>
        /// <param name="ct">Controller object</param>
        /// <returns>Controller direct attached disks</returns>
        public static List<DiskData> GetControllerDirectAttachedDisks(
            PsiSystemDataModel sysData,
            ControllerData ct
        )
        {
            var directAttachedDisks = new List<DiskData>();

            if (sysData == null || ct == null)
            {
                return directAttachedDisks;
            }

            // Retrieve all disks attached to controller
            var disks = sysData.GetDisksForController(ct);

            // Iterate through all disks
            foreach (var disk in disks)
            {
                // Add disk to direct attached disks list
                directAttachedDisks.Add(disk);
            }

            // Return direct attached disks present on controller
            return directAttachedDisks;
        }

        /// <summary>
        /// Create a controller manufacturer displayable text
        /// </summary>
        /// <param name="ct">Controller object</param>
        /// <returns>Controller manufacturer</returns>
        public static string GetManufacturerDisplay(ControllerData ct)
        {
            // A missing vendor id shows the same fallback text as a missing controller.
            if (ct == null || ct.VendorId == null)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_58;
            }

            // The id is cast to int to match the dictionary key type; only 0x8086 has a name.
            if (VendorIdToFriendlyName.ContainsKey((int)ct.VendorId.Value))
            {
                return VendorIdToFriendlyName[(int)ct.VendorId.Value];
            }

            // An unknown vendor shows as a prefix plus the id in uppercase hex, e.g. 0x1B4B gives
            // the prefix followed by 1B4B.
            return string.Format("{0}{1:X}", IAStorUtil.L10N.IAStorUtil.UT_1_0_102, ct.VendorId.Value);
        }

        /// <summary>
        /// Create a controller model number displayable text
        /// </summary>
        /// <param name="ct">Controller object</param>
        /// <returns>Controller model number</returns>
        public static string GetModelNumberDisplay(ControllerData ct)
        {
            if (ct == null || ct.DeviceId == null)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_58;
            }

            // The device id always shows as a prefix plus uppercase hex, since there is no table
            // of known models.
            return string.Format("{0}{1:X}", IAStorUtil.L10N.IAStorUtil.UT_1_0_102, ct.DeviceId.Value);
        }
    }
}
