namespace IAStorUtil.TableConverters
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using PSI;
    using StorageCommon;

    /// <summary>
    /// Utility class used to convert table data relating to volumes into strings that can be displayed in the UI.
    /// </summary>
    public sealed class VolumeTableConverters
    {
        /// <summary>
        /// Initializes a new instance of the VolumeTableConverters class.
        /// </summary>
        private VolumeTableConverters()
        {
        }

        /// <summary>
        /// Gets the display for a volume's RAID level.
        /// </summary>
        /// <param name="sysData">The system's data model.</param>
        /// <param name="vt">The volume to get the display of the RAID level for.</param>
        /// <param name="currentCulture">The culture to localize the display for.</param>
        /// <returns>A string displaying the volume's RAID level.</returns>
        public static string GetVolumeRaidLevel(PsiSystemDataModel sysData, VolumeData vt, CultureInfo currentCulture)
        {
            // A null model or volume gives the N/A text directly, without any culture formatting.
            if (sysData == null 
                    || vt == null)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_58; 
            }

            // The volume only carries a RAID type id, so the level comes from the model's RAID
            // type record. Raid0 and Raid0n both show as RAID-0, and any level not listed here,
            // including unknown ones and a RAID type the model returns as null, falls to N/A.
            switch (sysData.GetRaidType(vt.RaidType)?.RaidLevel)
            {
                case RaidLevelDomain.Raid0:
                case RaidLevelDomain.Raid0n:
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_59); // RAID-0
                case RaidLevelDomain.Raid1:
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_61); // RAID-1
                case RaidLevelDomain.Raid10:
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_62); // RAID-10
                case RaidLevelDomain.Raid5:
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_63); // RAID-5
                case RaidLevelDomain.Raid6:
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_64); // RAID-6
                case RaidLevelDomain.RaidX:
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_104); // RAID-X
                default:
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_58); // N/A
            }
        }

        /// <summary>
        /// Gets a volume's total display size in MB.
        /// </summary>
        /// <param name="vt">The volume to get the display size of.</param>
        /// <param name="currentCulture">The culture to localize the display for.</param>
        /// <returns>A string displaying the volume's total size in MB.</returns>
        public static string GetDisplayTotalSizeMB(VolumeData vt, CultureInfo currentCulture)
        {
            if (vt == null)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_58; // N/A
            }
            else
            {
                // "N0" adds the culture's group separators and no decimals, so 1234567 shows as
                // "1,234,567" under en-US and "1.234.567" under de-DE before the MB template is
                // applied.
                return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_53, ByteValueConverters.ConvertBytesToMB(vt.TotalSize).ToString("N0", currentCulture)); // "{0} MB"
            }
        }

        /// <summary>
        /// Gets a volume's total display size in GB.
        /// </summary>
        /// <param name="vt">The volume to get the display size of.</param>
        /// <param name="currentCulture">The culture to localize the display for.</param>
        /// <returns>A string displaying the volume's total size in GB.</returns>
        public static string GetDisplayTotalSizeGB(VolumeData vt, CultureInfo currentCulture)
        {
            if (vt == null)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_58; // N/A
            }
            else
            {
                // Same "N0" formatting as the MB form; a fractional GB count is rounded to a whole
                // number, so 465.8 shows as "466".
                return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_54, ByteValueConverters.ConvertBytesToGB(vt.TotalSize).ToString("N0", currentCulture)); // "{0} GB"
            }
        }

        /// <summary>
        /// Gets a volume's display status.
        /// </summary>
        /// <param name="vt">The volume to get the display status of.</param>
        /// <param name="currentCulture">The culture to localize the display for.</param>
        /// <returns>A string displaying the volume's status.</returns>
        public static string GetVolumeStatusDisplay(VolumeData vt, CultureInfo currentCulture)
        {
            if (vt == null)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_58; // N/A
            }

            // Unsupported RAID levels show Unknown before the state is looked at, so no state text
            // or progress is ever shown for them.
            if (!vt.IsRaidLevelSupported)
            {
                return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_9_5_90); // "Unknown"
            }

            // Progress is scaled from the full uint range to a percentage. A volume that reports
            // no progress shows 0.
            double percentComplete = vt.PercentComplete.HasValue ? ((vt.PercentComplete.Value * 100) / uint.MaxValue) : 0.0;

            // States not listed here, which include all the Recovery_ states, go to
            // GetRecoveryVolumeStatusDisplay. Invalid shows Unknown, the same text as an
            // unsupported RAID level.
            switch (vt.State)
            {
                case VolumeStateDomain.Normal:
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_65); // Healthy
                case VolumeStateDomain.Recovery:
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_66); // Rebuilding
                case VolumeStateDomain.WriteHoleFixRequired:
                case VolumeStateDomain.WriteHoleBitmapRecoveryRequired:
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_67); // Needs Verify
                case VolumeStateDomain.VolumeMerged:
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_73); // Needs Migration
                case VolumeStateDomain.Initializing:
                    // For this state and the ones below, the rounded percentage is passed as the
                    // template's argument, so a progress of 42.6 shows as "43".
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_68, percentComplete.ToString("N0", currentCulture)); // Initializing
                case VolumeStateDomain.DegradedRedundancy:
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_69, percentComplete.ToString("N0", currentCulture)); // Degraded
                case VolumeStateDomain.MaysDegrade:
                case VolumeStateDomain.MustDegrade:
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_70, percentComplete.ToString("N0", currentCulture)); // Warning
                case VolumeStateDomain.Pinned:
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_71, percentComplete.ToString("N0", currentCulture)); // Missing
                case VolumeStateDomain.Failed:
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_72, percentComplete.ToString("N0", currentCulture)); // Failed
                case VolumeStateDomain.Invalid:
                    return IAStorUtil.L10N.IAStorUtil.UT_9_5_90; // Unknown
                default:
                    return GetRecoveryVolumeStatusDisplay(vt, currentCulture);
            }
        }

        /// <summary>
        /// Gets a volume's display usage.
        /// </summary>
        /// <param name="sysData">The system's data model.</param>
        /// <param name="vt">The volume to get the display usage of.</param>
        /// <param name="currentCulture">The culture to localize the display for.</param>
        /// <returns>A string displaying the volume's usage.</returns>
        public static string GetVolumeUsageDisplay(PsiSystemDataModel sysData, VolumeData vt, CultureInfo currentCulture)
        {
            if (sysData == null 
                    || vt == null)
            {
                return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_58); // N/A
            }

            // Only Raid0n volumes get a usage text. Any other level, or a RAID type the model
            // returns as null, shows N/A.
            RaidTypeData raidType = sysData.GetRaidType(vt.RaidType);
            if (raidType != null
                    && raidType.RaidLevel == RaidLevelDomain.Raid0n)
            {
                // Extra space is tested before NV cache, so a volume flagged as both shows the
                // extra-space text.
                if (vt.IsExtraSpaceVolume)
                {
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_10_5_12);
                }
                else if (vt.IsNvCache)
                {
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_10_5_13);  // Cache
                }
                else
                {
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_58);  // N/A
                }
            }
            else
            {
                return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_58);  // N/A
            }
        }

        /// <summary>
        /// Gets a volume's display status based on its recovery state.
        /// </summary>
        /// <param name="vt">The volume to get the display status of.</param>
        /// <param name="currentCulture">The culture to localize the display for.</param>
        /// <returns>A string displaying a volume's recovery status.</returns>
        public static string GetRecoveryVolumeStatusDisplay(VolumeData vt, CultureInfo currentCulture)
        {
            // This is also the fallback for GetVolumeStatusDisplay, so a state missing from both
            // switches ends as N/A.
            if (vt == null)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_58; // N/A
            }

            // Same scaling from the uint range to a percentage as in GetVolumeStatusDisplay. Only
            // the parity texts below use it.
            double percentComplete = vt.PercentComplete.HasValue ? (vt.PercentComplete.Value * 100) / uint.MaxValue : 0.0;

            switch (vt.State)
            {
                // Recovery states map onto the same texts as normal states: the normal, erase and
                // verifying ones read Healthy, and the migration ones that follow read Rebuilding.
                case VolumeStateDomain.Recovery_Normal:
                case VolumeStateDomain.Recovery_NormalUnknown:
                case VolumeStateDomain.Recovery_NormalPost:
                case VolumeStateDomain.Recovery_NormalPre:
                case VolumeStateDomain.Recovery_OemErase:
                case VolumeStateDomain.Recovery_Verifying:
                    return IAStorUtil.L10N.IAStorUtil.UT_1_0_65; // Healthy
                case VolumeStateDomain.Recovery_MigrationInitializing:
                case VolumeStateDomain.Recovery_MigrationPre:
                case VolumeStateDomain.Recovery_MigrationUnknown:
                case VolumeStateDomain.Recovery_MigrationNormal:
                case VolumeStateDomain.Recovery_MigrationPost:
                case VolumeStateDomain.Recovery_MigrationVerifying:
                case VolumeStateDomain.Recovery_MigrationRebooted:
                case VolumeStateDomain.Recovery_MigrationVerifyPost:
                    return IAStorUtil.L10N.IAStorUtil.UT_1_0_66; // Rebuilding
                case VolumeStateDomain.Recovery_Pinned:
                case VolumeStateDomain.Recovery_BgPinned:
                case VolumeStateDomain.Recovery_MigrationPinned:
                    return IAStorUtil.L10N.IAStorUtil.UT_9_5_81; // Pinned
                case VolumeStateDomain.Recovery_OnlyPartialData:
                    return IAStorUtil.L10N.IAStorUtil.UT_9_5_82; // Partial data
                case VolumeStateDomain.Recovery_MaysBeMissing:
                    return IAStorUtil.L10N.IAStorUtil.UT_9_5_83; // Maybe missing
                case VolumeStateDomain.Recovery_Interrupted:
                    return IAStorUtil.L10N.IAStorUtil.UT_9_5_84; // Suspended
                case VolumeStateDomain.Recovery_CantLoadDrvr:
                case VolumeStateDomain.Recovery_CantLoadDrvrPre:
                case VolumeStateDomain.Recovery_CantLoadDrvrVerifying:
                    return IAStorUtil.L10N.IAStorUtil.UT_9_5_85; // Driver load error
                // Only the driver-zero and driver-final states show progress, as a rounded
                // percentage.
                case VolumeStateDomain.Recovery_MigrationDriverZero:
                case VolumeStateDomain.Recovery_BgDriverZero:
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_9_5_86, percentComplete.ToString("N0", currentCulture)); // Parity Initializing {0}%
                case VolumeStateDomain.Recovery_MigrationDriverFinal:
                case VolumeStateDomain.Recovery_BgDriverFinal:
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_9_5_87, percentComplete.ToString("N0", currentCulture)); // Parity Complete {0}%
                default:
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_58); // N/A
            }
        }

        /// <summary>
        /// Returns the system volume display string based on the given VolumeData's IsSystemVolume property.
        /// </summary>
        /// <param name="vt">The volume to get the display string for.</param>
        /// <returns>The system volume display string for the given volume.</returns>
        public static string GetSystemVolumeDisplay(VolumeData vt)
        {
            if (vt == null)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_58; // N/A
            }

            // Any non-null volume gets Yes or No; N/A is used only for a null volume.
            if (vt.IsSystemVolume)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_80; // Yes
            }
            else
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_81; // No
            }
        }

        /// <summary>
        /// Returns the initialized display string based on the given VolumeData's IsInitialized property.
        /// </summary>
        /// <param name="vt">The volume to get the display string for.</param>
        /// <returns>The initialized display string for the given volume.</returns>
        public static string GetInitializedDisplay(VolumeData vt)
        {
            if (vt == null)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_58; // N/A
            }

            if (vt.IsInitialized)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_80; // Yes
            }
            else
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_81; // No
            }
        }

        /// <summary>
        /// Gets the physical sector size display for this volume.
        /// </summary>
        /// <param name="vt">The volume to get the display of the physical sector size for.</param>
        /// <param name="currentCulture">The culture to localize the display for.</param>
        /// <returns>A string displaying the volume's physical sector size.</returns>
        public static string GetPhysicalSectorSizeDisplay(VolumeData vt, IFormatProvider currentCulture)
        {
            if (vt == null)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_58; // N/A
            }

            // A volume that reports no physical sector size shows "0 bytes" rather than N/A. N/A
            // is kept for a null volume.
            uint physicalSectorSize = vt.PhysicalSectorSize.HasValue ? (uint)vt.PhysicalSectorSize.Value : 0;

            return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_9_5_66, physicalSectorSize.ToString(currentCulture)); // {0} bytes
        }

        /// <summary>
        /// Gets the logical sector size display for this volume.
        /// </summary>
        /// <param name="vt">The volume to get the display of the logical sector size for.</param>
        /// <param name="currentCulture">The culture to localize the display for.</param>
        /// <returns>A string displaying the volume's logical sector size.</returns>
        public static string GetLogicalSectorSizeDisplay(VolumeData vt, IFormatProvider currentCulture)
        {
            if (vt == null)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_58; // N/A
            }

            // Same rule as the physical size: a missing value shows as 0.
            uint logicalSectorSize = vt.LogicalSectorSize.HasValue ? (uint)vt.LogicalSectorSize.Value : 0;
            return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_9_5_66, logicalSectorSize.ToString(currentCulture)); // {0} bytes
        }

        /// <summary>
        /// Gets the parent array of the volume.
        /// </summary>
        /// <param name="sysData">The system's data model.</param>
        /// <param name="vt">The volume to get the parent arrays of.</param>
        /// <returns>The parent array of the volume.</returns>
        public static ArrayData GetParentArray(PsiSystemDataModel sysData, VolumeData vt)
        {
            // Null arguments give null rather than an exception, so callers must handle a null
            // result.
            if (sysData == null
                    || vt == null)
            {
                return null;
            }

            return sysData.GetArrayForVolume(vt);
        }

        /// <summary>
        /// Gets the display name of the parent array of the volume.
        /// </summary>
        /// <param name="sysData">The system's data model.</param>
        /// <param name="vt">The volume to get the parent array name of.</param>
        /// <param name="currentCulture">The culture to localize the display for.</param>
        /// <returns>A string displaying the name of the volume's parent array.</returns>
        public static string GetParentArrayNameDisplay(PsiSystemDataModel sysData, VolumeData vt, CultureInfo currentCulture)
        {
            if (sysData == null
                    || vt == null)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_58; // N/A
            }

            ArrayData parentArray = GetParentArray(sysData, vt);

            // A volume with no parent array in the model also shows N/A.
            if (parentArray != null)
            {
                return parentArray.Array;
            }
            else
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_58; // N/A
            }
        }

        /// <summary>
        /// Placeholder method for getting the volume encryption display for a given volume.
        /// </summary>
        /// <returns>Returns "N/A" for now.</returns>
        public static string GetVolumeEncryptionDisplay()
        {
            // Encryption is not supported at this time.
            return IAStorUtil.L10N.IAStorUtil.UT_1_0_58;
        }

        /// <summary>
        /// Gets the volume cache policy display.
        /// </summary>
        /// <param name="vt">The volume to get the display of the cache policy for.</param>
        /// <param name="currentCulture">The culture to localize the display for.</param>
        /// <returns>A string displaying the volume's cache policy.</returns>
        public static string GetVolumeCacheDisplay(VolumeData vt, CultureInfo currentCulture)
        {
            if (vt == null)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_58; // N/A
            }

            // Unknown gets its own text, separate from N/A. N/A covers only values outside these
            // four cases.
            switch (vt.CachePolicy)
            {
                case VolumeCachePolicyDomain.WriteThrough:
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_12_0_264);
                case VolumeCachePolicyDomain.ReadOnly:
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_12_0_261);
                case VolumeCachePolicyDomain.WriteBack:
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_12_0_262);
                case VolumeCachePolicyDomain.Unknown:
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_12_0_263);
                default:
                    return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_58); // N/A
            }
        }
  
        /// <summary>
        /// Gets a volume's stripe size display.
        /// </summary>
        /// <param name="vt">The volume to get the display strip size of.</param>
        /// <param name="currentCulture">The culture to localize the display for.</param>
        /// <returns>A string displaying the volume's strip size in KB.</returns>
        public static string GetVolumeStripSizeDisplay(VolumeData vt, CultureInfo currentCulture)
        {
            if (vt == null)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_58; // N/A
            }

            // StripSize values up to 9 are treated as powers of two in KB, so 4 gives 16 KB and 7
            // gives 128 KB. Math.Pow returns a double, and whole numbers print without decimals.
            if ((int)vt.StripSize <= 9)
            {
                return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_85, Math.Pow(2, (int)vt.StripSize)); // "{0} KB"
            }

            // Larger values use integer division by 10 and are shown in MB, so 10 gives 1 MB, 20
            // gives 2 MB, and 15 also gives 1 MB.
            return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_1_0_53, ((int)vt.StripSize / 10)); // "{0} MB"
        }

        /// <summary>
        /// Gets the Volume Update Mode display.
        /// </summary>
        /// <param name="vt">The volume to get the volume update mode for.</param>
        /// <param name="currentCulture">The culture to localize the display for.</param>
        /// <returns>A string displaying the volume's Update Mode.</returns>
        public static string GetVolumeUpdateMode(VolumeData vt, CultureInfo currentCulture)
        {
            if (vt == null)
            {
                return IAStorUtil.L10N.IAStorUtil.UT_1_0_58; // N/A
            }

            // Only Manual selects the UT_9_5_70 text. Every other policy value, including unknown
            // ones, gets UT_9_5_71, and both are inserted into the UT_9_5_64 template.
            if (vt.IrrtSyncPolicy == IrrtSyncDomain.Manual)
            {
                return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_9_5_64, IAStorUtil.L10N.IAStorUtil.UT_9_5_70);
            }
            else
            {
                return string.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_9_5_64, IAStorUtil.L10N.IAStorUtil.UT_9_5_71);
            }
        }

        /// <summary>
        /// Gets the list of physical disks that contribute to the volume.
        /// </summary>
        /// <param name="sysData">The system's data model.</param>
        /// <param name="vt">The volume to get the disks of.</param>
        /// <returns>The list of physical disks associated with the volume.</returns>
        public static List<DiskData> GetVolumeDisks(PsiSystemDataModel sysData, VolumeData vt)
        {
            // This always returns a new list, empty rather than null when either argument is null.
            // Callers can add to it or clear it without touching the list the model returned.
            List<DiskData> volumeDisks = new List<DiskData>();

            if (sysData == null
                || vt == null)
            {
                return volumeDisks;    // Cannot resolve without the system data
            }

            List<DiskData> volDisks = sysData.GetDisksForVolume(vt);
            // A null list from the model leaves the list empty.
            if (volDisks != null)
            {
                foreach (var disk in volDisks)
                {
                    volumeDisks.Add(disk);
                }
            }

            return volumeDisks;
        }

        /// <summary>
        /// Gets the number of physical disks that comprise the volume.
        /// </summary>
        /// <param name="sysData">The system's data model.</param>
        /// <param name="vt">The volume to get the disk size of.</param>
        /// <returns>The number of physical disks in the volume.</returns>
        public static int GetVolumeDisksNumber(PsiSystemDataModel sysData, VolumeData vt)
        {
            int numDisks = 0;

            if (sysData == null
                || vt == null)
            {
                // Null arguments count as zero disks.
                return numDisks;    // Cannot resolve without the system data
            }

            List<DiskData> volDisks = sysData.GetDisksForVolume(vt);
            // A null list from the model also counts as zero.
            if (volDisks != null)
            {
                numDisks = volDisks.Count;  // Get the number of HDD's in the volume
            }

            return numDisks;
        }
    }
}
