/*
 * Tests the SystemData storage model that TestData.Model builds. The checks cover the derived
 * Status and table statuses, the feature list, lookups by id and serial number, the busy state,
 * locked tables, merging by Update, and the RAID level rules. Each test or block starts from a
 * fresh Model(), so changes made in one case do not leak into the next.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xunit;

namespace IAStorUtil.Tests
{
    public class SystemDataTests
    {
        [Fact]
        public void StatusFeaturesLookupsAndBusyState()
        {
            SystemData data = TestData.Model();
            // A third disk, id 22 on port 10, is added in the Missing state. Status is still
            // expected to be Normal.
            data.Disks.Add(TestData.Disk(22, 10, DiskState.Missing));
            data.ActivateLedSupport = true;
            data.RaidLevels.Add(new RaidLevelTable { Id = 51, RaidLevel = RaidType.Irrt });

            Assert.Equal(StorageStatus.Normal, data.Status);
            // The two features added above appear together with NVCaching, in this order. The
            // model's controller already has NvcacheSupport set.
            Assert.Equal(new[] { "ActivateLedSupport", "IrrtSupport", "NVCaching" }, data.FeaturesSupported);
            Assert.False(data.IsBusy());
            // Disks[1] is id 21, because Model adds disks 20 and 21 before disk 22 is appended.
            Assert.Same(data.Disks[1], data.GetDiskById(21));
            Assert.Null(data.GetVolumeById(99));
            Assert.True(data.ContainsPort(11));
            Assert.False(data.ContainsArray(99));
            // An unknown raid level id yields a table whose RaidLevel is Unknown rather than null,
            // unlike GetVolumeById.
            Assert.Equal(RaidType.Unknown, data.GetRaidLevelById(99).RaidLevel);
            Assert.False(data.ContainsRaidLevel(99));
            data.Nvcs[0].SerialNo = "VENDOR0001";
            // The cache is expected to be found even though the serials differ in case and in
            // their digits, so the lookup is not plain string equality.
            Assert.Same(data.Nvcs[0], data.GetNvcBySerialNumber("vendor9999"));
            // Model's RAID 1 level lists only the count 2, so its minimum is 2.
            Assert.Equal(2u, SystemData.GetRaidLevelMinDisks(data.GetRaidLevelByRaidType(RaidType.Raid1)));

            // A cache mode that is moving from off to safe counts as work in progress, so IsBusy
            // becomes true.
            data.Nvcs[0].NvcacheMode = NVCacheMode.NVCacheModeOffToSafe;
            Assert.True(data.IsBusy());
        }

        [Fact]
        public void StatusRules()
        {
            SystemData data = TestData.Model();
            data.Disks[0].State = DiskState.Failed;
            data.Disks[0].Usage = DiskUsage.OfflineArray;
            Assert.Equal(StorageStatus.Warning, data.Status);
            data.Disks[0].Usage = DiskUsage.PassThru;
            Assert.Equal(StorageStatus.Error, data.Status);

            data = TestData.Model();
            data.Volumes[0].State = VolumeState.Degraded;
            Assert.Equal(StorageStatus.Warning, data.Status);
            data.Volumes[0].State = VolumeState.OfflineMissing;
            Assert.Equal(StorageStatus.Error, data.Status);

            data = TestData.Model();
            data.Nvcs[0].CacheHealth = NVCacheHealth.Removed;
            Assert.Equal(StorageStatus.Warning, data.Status);
            data.Nvcs[0].CacheHealth = NVCacheHealth.Failed;
            Assert.Equal(StorageStatus.Error, data.Status);
        }

        [Fact]
        public void TableStatusRules()
        {
            // An offline disk with no usage warns, while an offline pass-through disk is Normal. A
            // Normal disk with usage None still warns.
            Assert.Equal(StorageStatus.Warning, TestData.Disk(1, 0, DiskState.Offline, DiskUsage.None).Status);
            Assert.Equal(StorageStatus.Normal, TestData.Disk(1, 0, DiskState.Offline, DiskUsage.PassThru).Status);
            Assert.Equal(StorageStatus.Warning, TestData.Disk(1, 0, DiskState.Normal, DiskUsage.None).Status);
            Assert.Equal(StorageStatus.Warning, TestData.Volume(1, VolumeState.Rebuilding).Status);
            Assert.Equal(StorageStatus.Error, TestData.Volume(1, VolumeState.Offline).Status);
            Assert.Equal(StorageStatus.Normal, TestData.Volume(1, VolumeState.Verifying).Status);
            // A failed NVM health gives Warning, not Error.
            Assert.Equal(StorageStatus.Warning, new NvmTable { Health = NvmHealth.Failed }.Status);
            Assert.Equal(StorageStatus.Warning, new NvmTable { State = NvmState.SafeHotPlugged }.Status);
            Assert.Equal(StorageStatus.Normal, new NvmTable { State = NvmState.Performance }.Status);
        }

        [Fact]
        public void ArrayKnowsItsRecoveryAndCacheVolumes()
        {
            SystemData data = TestData.Model();
            ArrayTable array = data.Arrays[0];
            Assert.False(array.ContainsRecoveryVolume(data));
            Assert.False(array.ContainsCacheVolume(data));

            data.RaidLevels.Add(new RaidLevelTable { Id = 51, RaidLevel = RaidType.Irrt });
            data.RaidLevels.Add(new RaidLevelTable { Id = 52, RaidLevel = RaidType.RaidSdr0 });
            // VolumeTable takes the volume id and then the raid level id. The array finds its
            // recovery and cache volumes by resolving each volume's level through data, which is
            // why data is passed in.
            data.Volumes.Add(new VolumeTable(41, 51) { ArrayId = 30 });
            data.Volumes.Add(new VolumeTable(42, 52) { ArrayId = 30 });
            Assert.True(array.ContainsRecoveryVolume(data));
            Assert.True(array.ContainsCacheVolume(data));
            Assert.True(data.ContainsRecoveryVolume);
        }

        [Fact]
        public void LockedTablesRefuseSetters()
        {
            SystemData data = TestData.Model();
            data.LockTable();
            data.Disks[0].LockTable();
            Assert.Throws<InvalidOperationException>(() => data.ServiceVersion = "2.0");
            Assert.Throws<InvalidOperationException>(() => data.Disks[0].State = DiskState.Failed);
            // The refused setter leaves the old value in place.
            Assert.Equal(DiskState.Normal, data.Disks[0].State);
        }

        [Fact]
        public void UpdateMergesTablesWithANoticeNamedAfterEachProperty()
        {
            SystemData data = TestData.Model();
            DiskTable kept = data.Disks[0];
            List<string> notices = new List<string>();
            PropertyChangedEventHandler record = (sender, e) =>
            {
                notices.Add(e.PropertyName);
                // UpdateComplete is the one notice that does not name a property of its sender.
                if (e.PropertyName != "UpdateComplete")
                    Assert.NotNull(sender.GetType().GetProperty(e.PropertyName));
            };
            data.PropertyChanged += record;
            // The Cast to BaseTable lets lists of different table types be joined and subscribed
            // in one loop.
            foreach (BaseTable table in data.Disks.Cast<BaseTable>().Concat(data.RaidLevels).Concat(data.Volumes).Concat(data.Nvcs))
                table.PropertyChanged += record;

            SystemData updated = TestData.Model();
            updated.ServiceVersion = "2.0";
            updated.EmailNotificationSupport = true;
            updated.EncryptionSupport = true;
            updated.PerformanceModeSupport = true;
            updated.Disks[0].TotalMB = 953869;
            updated.Disks[0].EncryptStateChanging = true;
            // Disk 21 is removed and disk 22 is added, so the merge must drop one disk and insert
            // another.
            updated.Disks.RemoveAt(1);
            updated.Disks.Add(TestData.Disk(22, 11, DiskState.Failed, DiskUsage.PassThru));
            updated.Volumes.Clear();
            data.Update(updated);

            Assert.Equal(new uint[] { 20, 22 }, data.Disks.Select(d => d.Id));
            // Disk 20 is updated in place, and the same instance keeps the new values.
            Assert.Same(kept, data.Disks[0]);
            Assert.Equal(953869u, kept.TotalMB);
            Assert.True(kept.EncryptStateChanging);
            Assert.Empty(data.Volumes);
            Assert.Equal("2.0", data.ServiceVersion);
            foreach (string name in new[] { "ServiceVersion", "EmailNotificationSupport", "EncryptionSupport",
                "PerformanceModeSupport", "TotalMB", "EncryptStateChanging", "MigrationsSupported", "MigrationsDiskAdd", "Status", "UpdateComplete" })
                Assert.Contains(name, notices);
        }

        [Fact]
        public void RaidLevelRules()
        {
            // Capacity follows the level: RAID 0 with 3 disks × 1000 gives 3000, RAID 1 keeps one
            // copy, 1000. RAID 5 with 4 disks gives (4 − 1) × 1000 = 3000, RAID 10 with 4 disks
            // gives half, 2000. RAID 1E and a disk count of zero give 0.
            Assert.Equal(3000u, RaidLevelTable.EstimateVolumeSize(RaidType.Raid0, 3, 1000));
            Assert.Equal(1000u, RaidLevelTable.EstimateVolumeSize(RaidType.Raid1, 3, 1000));
            Assert.Equal(3000u, RaidLevelTable.EstimateVolumeSize(RaidType.Raid5, 4, 1000));
            Assert.Equal(2000u, RaidLevelTable.EstimateVolumeSize(RaidType.Raid10, 4, 1000));
            Assert.Equal(0u, RaidLevelTable.EstimateVolumeSize(RaidType.Raid1E, 3, 1000));
            Assert.Equal(0u, RaidLevelTable.EstimateVolumeSize(RaidType.Raid5, 0, 1000));

            RaidLevelTable level = new RaidLevelTable { RaidLevel = RaidType.Raid5 };
            foreach (uint count in new uint[] { 3, 5, 4 })
                level.DiskCountsSupported.Add(count);
            // Counts were added as 3, 5, 4, yet the count after 3 is 4, so the answer is the next
            // larger count, not the next entry in the list. Nothing follows 5, which gives 0.
            Assert.Equal(4, level.GetNextSupportedCount(3));
            Assert.Equal(0, level.GetNextSupportedCount(5));
            Assert.True(level.SupportDiskCount(4));
            Assert.False(level.SupportDiskCount(2));
            Assert.Equal(3000u, level.EstimateVolumeSize(4, 1000));
            Assert.True(level.IsRedundant);
            Assert.False(new RaidLevelTable { RaidLevel = RaidType.Raid0 }.IsRedundant);
            Assert.True(RaidLevelTable.SupportsStripSize(RaidType.Raid0));
            Assert.False(RaidLevelTable.SupportsStripSize(RaidType.Raid1));

            List<RaidLevelTable> levels = new[] { RaidType.RaidSdr0, RaidType.Raid10, RaidType.Raid0, RaidType.Irrt, RaidType.Raid1E, RaidType.Raid5, RaidType.Raid1 }
                .Select(type => new RaidLevelTable { RaidLevel = type }).ToList();
            levels.Sort(RaidLevelTable.SortRaidLevels);
            // The sorted order is not the order of the input list. string.Join relies on each
            // table's ToString showing its raid type.
            Assert.Equal("Irrt Raid1 Raid1E Raid0 Raid5 Raid10 RaidSdr0", string.Join(" ", levels));
        }
    }
}
