/*
 * Checks how EventTranslator turns a pair of storage snapshots into typed events. Each test seeds
 * a translator with a first snapshot, passes a second one through TranslateEvent and then inspects
 * what the four handlers collected. The lists record events in the order they were raised, so the
 * expected arrays also fix the order in which the translator reports changes, additions and
 * removals. xUnit builds a new instance for each test, so every test starts with empty lists.
 */
using System.Collections.Generic;
using System.Linq;
using IAStorUtil.Events;
using Xunit;

namespace IAStorUtil.Tests
{
    public class EventTranslatorTests
    {
        private readonly List<DiskEventArgs> mDisks = new List<DiskEventArgs>();
        private readonly List<VolumeEventArgs> mVolumes = new List<VolumeEventArgs>();
        private readonly List<NvcEventArgs> mNvcs = new List<NvcEventArgs>();
        private readonly List<ComprehensiveEventArgs> mComprehensive = new List<ComprehensiveEventArgs>();

        /// <summary>
        /// Uses the given snapshot as the baseline for the next TranslateEvent and routes every
        /// handler into its list; one test passes a null baseline.
        /// </summary>
        private EventTranslator Translator(SystemData first)
        {
            EventTranslator translator = new EventTranslator(first);
            translator.DiskHandler += (s, e) => mDisks.Add(e);
            translator.VolumeHandler += (s, e) => mVolumes.Add(e);
            translator.NvcHandler += (s, e) => mNvcs.Add(e);
            translator.ComprehensiveHandler += (s, e) => mComprehensive.Add(e);
            return translator;
        }

        [Fact]
        public void NewSnapshotRaisesDiskVolumeCacheAndComprehensiveEvents()
        {
            // Disk 22 starts locked and volume 41 starts rebuilding, so the next snapshot can show
            // one unlocking and the other finishing.
            SystemData before = TestData.Model();
            before.Disks.Add(TestData.Disk(22, 99, DiskState.Locked));
            before.Volumes.Add(TestData.Volume(41, VolumeState.Rebuilding));
            EventTranslator translator = Translator(before);

            SystemData after = TestData.Model();
            // Drops the model's second disk; the expected list names it disk 21 and reports its
            // removal last.
            after.Disks.RemoveAt(1);
            after.Disks[0].State = DiskState.Failed;
            after.Disks.Add(TestData.Disk(22, 99, DiskState.Normal));
            after.Disks.Add(TestData.Disk(23, 11, DiskState.Normal));
            after.Volumes.Clear();
            after.Volumes.Add(TestData.Volume(41, VolumeState.Normal));
            after.Volumes.Add(TestData.Volume(42, VolumeState.Rebuilding));
            after.Nvcs[0].NvcacheMode = NVCacheMode.NVCacheModePerformance;
            translator.TranslateEvent(null, new StorageEventArgs(after));

            // Expected order: state changes of known disks, then additions, then removals. Only
            // the failed disk has Error severity, and the unlocked disk reports its port as N/A
            // while the others report 4.
            Assert.Equal(new[] { "20 DiskFailed Error 3", "22 DiskUnlocked Info N/A", "23 DiskAdded Info 4", "21 DiskRemoved Info 4" },
                mDisks.Select(e => e.AffectedDisk.Id + " " + e.EventType + " " + e.Severity + " " + e.PortName));
            // Volume 41 going from Rebuilding to Normal reads as a finished rebuild. Volume 42,
            // which arrives already rebuilding, gives both an added and a rebuild-started event,
            // and the missing volume 40 comes last.
            Assert.Equal(new[] { "41 VolumeRebuildComplete", "42 VolumeAdded", "42 VolumeRebuildStarted", "40 VolumeDeleted" },
                mVolumes.Select(e => e.VolumeData.Id + " " + e.EventType));
            Assert.Equal(NvcEventType.NvcMaximized, Assert.Single(mNvcs).EventType);
            // A single comprehensive event gathers all nine events. Its severity is Error,
            // matching the failed disk, and it carries the very snapshot passed in.
            ComprehensiveEventArgs all = Assert.Single(mComprehensive);
            Assert.Equal(EventSeverity.Error, all.Severity);
            Assert.Equal(4, all.DiskEvents.Count);
            Assert.Equal(4, all.VolumeEvents.Count);
            Assert.Single(all.NvcEvents);
            Assert.Same(after, all.Data);
        }

        [Fact]
        public void FirstSnapshotAndMissingDisksRaiseNothing()
        {
            // With no baseline, the first snapshot only becomes the baseline and raises nothing.
            EventTranslator translator = Translator(null);
            translator.TranslateEvent(null, new StorageEventArgs(TestData.Model()));
            Assert.Empty(mDisks);

            SystemData missing = TestData.Model();
            // A disk that appears in the Missing state raises nothing, and neither does its
            // disappearance in the following snapshot.
            missing.Disks.Add(TestData.Disk(22, 10, DiskState.Missing));
            translator.TranslateEvent(null, new StorageEventArgs(missing));
            translator.TranslateEvent(null, new StorageEventArgs(TestData.Model()));

            Assert.Empty(mDisks);
            Assert.Empty(mVolumes);
            Assert.Empty(mComprehensive);
        }

        [Fact]
        public void CacheOnlyChangesRaiseNoComprehensiveEvent()
        {
            EventTranslator translator = Translator(TestData.Model());
            SystemData after = TestData.Model();
            after.Nvcs[0].NvcacheMode = NVCacheMode.NVCacheModeOff;
            after.Nvcs[0].CacheHealth = NVCacheHealth.Failing;
            translator.TranslateEvent(null, new StorageEventArgs(after));

            // Two cache changes give two events, the health event first with Warning severity.
            // Unlike the disk and volume case, they produce no comprehensive event.
            Assert.Equal(new[] { "NvcFailing", "NvcOff" }, mNvcs.Select(e => e.EventType.ToString()));
            Assert.Equal(EventSeverity.Warning, mNvcs[0].Severity);
            Assert.Empty(mComprehensive);
        }

        [Fact]
        public void VolumeStateChangeToAProblemGivesNoCompletion()
        {
            // A volume that leaves Verifying for Failed yields only VolumeFailed, with no
            // completion event for the verify.
            SystemData before = TestData.Model();
            before.Volumes[0].State = VolumeState.Verifying;
            EventTranslator translator = Translator(before);
            SystemData after = TestData.Model();
            after.Volumes[0].State = VolumeState.Failed;
            translator.TranslateEvent(null, new StorageEventArgs(after));

            VolumeEventArgs failed = Assert.Single(mVolumes);
            Assert.Equal(VolumeEventType.VolumeFailed, failed.EventType);
            Assert.Equal(EventSeverity.Error, Assert.Single(mComprehensive).Severity);
        }
    }
}
