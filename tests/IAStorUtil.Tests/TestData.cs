using System;
using System.IO;
using IAStorUtil;

namespace IAStorUtil.Tests
{
    /// <summary>
    /// Storage models for the tests, and the working directory of their own that the settings
    /// files, the service's data files and the stand-ins' logs go to.
    /// </summary>
    internal static class TestData
    {
        static TestData()
        {
            string dir = Path.Combine(Path.GetTempPath(), "IAStorUtil.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
            // Mono takes the per-user application data folder from here.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(dir, "config"));
        }

        public static void UseOwnWorkingDirectory()
        {
        }

        /// <summary>
        /// A controller, two disks on two ports, an array, a RAID 1 volume and a cache.
        /// </summary>
        public static SystemData Model()
        {
            SystemData data = new SystemData();
            data.ServiceVersion = "1.0";
            data.Controllers.Add(new ControllerTable { Id = 1, NvcacheSupport = true });
            data.Ports.Add(new PortTable { Id = 10, ControllerId = 1, ScsiPort = 3 });
            data.Ports.Add(new PortTable { Id = 11, ControllerId = 1, ScsiPort = 4 });
            data.Disks.Add(Disk(20, 10, DiskState.Normal));
            data.Disks.Add(Disk(21, 11, DiskState.Normal));
            data.Arrays.Add(new ArrayTable { Id = 30, ArrayName = "Array_0000" });
            RaidLevelTable raid1 = new RaidLevelTable { Id = 50, RaidLevel = RaidType.Raid1 };
            raid1.DiskCountsSupported.Add(2);
            data.RaidLevels.Add(raid1);
            data.Volumes.Add(Volume(40, VolumeState.Normal));
            data.Nvcs.Add(Cache(60, NVCacheMode.NVCacheModeSafe, NVCacheHealth.Healthy));
            return data;
        }

        public static DiskTable Disk(uint id, uint portId, DiskState state, DiskUsage usage = DiskUsage.Unknown)
        {
            return new DiskTable { Id = id, PortId = portId, ArrayId = 30, State = state, Usage = usage, SerialNo = "DISK" + id, TotalMB = 476940 };
        }

        public static VolumeTable Volume(uint id, VolumeState state)
        {
            return new VolumeTable(id, 50) { ArrayId = 30, VolumeName = "Volume_" + id, State = state };
        }

        public static NVCacheTable Cache(uint id, NVCacheMode mode, NVCacheHealth health)
        {
            return new NVCacheTable { Id = id, SerialNo = "SSD" + id, NvcacheMode = mode, CacheHealth = health, CacheSize = 19046 };
        }
    }
}
