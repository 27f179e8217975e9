/*
 * Exercises the library's small helpers. It covers display strings for cache mode, cache size and
 * enabled flags, byte unit conversions and culture switching. It also covers sorting with change
 * notice, transactions that run one at a time, tolerant floating-point equality and naming of
 * property-change notices.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Threading;
using IAStorUtil.TableConverters;
using Xunit;

namespace IAStorUtil.Tests
{
    public class HelperTests
    {
        /// <summary>
        /// Text checks pass this culture explicitly, so the expected English strings hold whatever
        /// culture the machine runs in.
        /// </summary>
        private static readonly CultureInfo English = CultureInfo.GetCultureInfo("en-US");

        [Fact]
        public void DisplayTextsComeFromTheStrings()
        {
            NVCacheTable cache = TestData.Cache(60, NVCacheMode.NVCacheModeSafe, NVCacheHealth.Healthy);
            Assert.Equal("Acceleration mode: Enhanced", NvcacheTableConverters.GetCacheModeString(cache, English));
            cache.NvcacheMode = NVCacheMode.NVCacheModePerformance;
            Assert.Equal("Acceleration mode: Maximized", NvcacheTableConverters.GetCacheModeString(cache, English));
            cache.NvcacheMode = NVCacheMode.NVCacheModeOff;
            Assert.Equal("Acceleration mode: Off", NvcacheTableConverters.GetCacheModeString(cache, English));
            cache.NvcacheMode = NVCacheMode.NVCacheModePerformanceToSafe;
            // A progress value of 42.4 is expected to print as 42%.
            cache.ModeChangePercentComplete = 42.4;
            Assert.Equal("Acceleration mode: Changing mode: 42% complete", NvcacheTableConverters.GetCacheModeString(cache, English));
            cache.NvcacheMode = NVCacheMode.NVCacheModeOffToSafe;
            // A change from off to safe has no text of its own and shows N/A.
            Assert.Equal("Acceleration mode: N/A", NvcacheTableConverters.GetCacheModeString(cache, English));
            Assert.Equal("19 GB", NvcacheTableConverters.GetCacheTotalSizeGB(cache, English));

            Assert.Equal("Enabled", LakeTinyTableConverters.GetLakeTinyEnabledDisabledDisplay(true, English));
            Assert.Equal("Disabled", LakeTinyTableConverters.GetLakeTinyEnabledDisabledDisplay(false, English));

            // 1572864 bytes is 1.5 MB and gives 2, while 2621440 is 2.5 MB and also gives 2, as
            // does 2684354560, which is 2.5 GB. This fits rounding to nearest with halves going to
            // the even value, and rules out both truncation and ceiling.
            Assert.Equal(2u, ByteValueConverters.ConvertBytesToMB(1572864));
            Assert.Equal(2u, ByteValueConverters.ConvertBytesToMB(2621440));
            Assert.Equal(2u, ByteValueConverters.ConvertBytesToGB(2684354560));
            // 1610612736 is exactly 1.5 times 1073741824, so the precise conversion keeps the
            // fraction.
            Assert.Equal(1.5, ByteValueConverters.ConvertBytesToGBPrecise(1610612736));
        }

        [Fact]
        public void CultureSwitches()
        {
            // Both thread cultures are saved so that the finally block can restore them for later
            // tests on the same thread.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                L10NUtil.SwitchToCulture("fr-FR");
                Assert.Equal("fr-FR", Thread.CurrentThread.CurrentCulture.Name);
                Assert.Equal("fr-FR", Thread.CurrentThread.CurrentUICulture.Name);
                L10NUtil.SwitchToCulture("");
                Assert.Equal("fr-FR", Thread.CurrentThread.CurrentUICulture.Name);

                // ChsHKFix is expected to map a Hong Kong UI culture to zh-TW.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-HK");
                L10NUtil.ChsHKFix();
                Assert.Equal("zh-TW", Thread.CurrentThread.CurrentUICulture.Name);

                // No culture in the application settings: SetCulture keeps the fixes' result.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-HK");
                L10NUtil.SetCulture();
                Assert.Equal("zh-TW", Thread.CurrentThread.CurrentUICulture.Name);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }
        }

        [Fact]
        public void SortRaisesOneReset()
        {
            // The collection starts unsorted, so the sort has to move items; the whole reorder is
            // expected to raise one Reset rather than one notice per item.
            SortedObservableCollection<int> numbers = new SortedObservableCollection<int> { 3, 1, 2 };
            List<NotifyCollectionChangedAction> changes = new List<NotifyCollectionChangedAction>();
            numbers.CollectionChanged += (s, e) => changes.Add(e.Action);
            numbers.Sort();

            Assert.Equal(new[] { 1, 2, 3 }, numbers);
            Assert.Equal(NotifyCollectionChangedAction.Reset, Assert.Single(changes));

            // The changes list is shared, so a count still at one shows that sorting a single item
            // raised no notice.
            SortedObservableCollection<int> one = new SortedObservableCollection<int> { 1 };
            one.CollectionChanged += (s, e) => changes.Add(e.Action);
            one.Sort();
            Assert.Single(changes);
        }

        [Fact]
        public void TransactionsRunOneAtATime()
        {
            // running counts work items in progress and most keeps the highest count seen; a final
            // value of 1 means the two entry points never overlapped.
            int running = 0, most = 0;
            CountdownEvent done = new CountdownEvent(8);
            for (int i = 0; i < 8; i++)
            {
                System.Action work = () =>
                {
                    int now = Interlocked.Increment(ref running);
                    most = System.Math.Max(most, now);
                    Thread.Sleep(20);
                    Interlocked.Decrement(ref running);
                    done.Signal();
                };
                // Even iterations use one entry point and odd iterations use the other, so the
                // check covers both of them sharing a single queue.
                if (i % 2 == 0)
                    TransactionHelper.ExecuteOperationAfterUpdateTransaction(work);
                else
                    TransactionHelper.RunTransactionAsync(work);
            }

            // The ten-second wait bounds the test if some item never runs.
            Assert.True(done.Wait(10000));
            Assert.Equal(1, most);
        }

        [Fact]
        public void FloatingPointComparisons()
        {
            // Two nulls compare equal, and null never equals a value even with a tolerance. 1.0
            // and 1.4 lie within 0.5. 0.1 + 0.2 misses 0.3 by about 5.6e-17, which is enough to
            // fail under the default tolerance. NaN does not equal itself even with a tolerance of
            // 1.
            Assert.True(((double?)null).IsEqualTo(null));
            Assert.False(((double?)null).IsEqualTo(1.0));
            Assert.False(((double?)1.0).IsEqualTo(null, 0.5));
            Assert.True(((double?)1.0).IsEqualTo(1.4, 0.5));
            Assert.False((0.1 + 0.2).IsEqualTo(0.3));
            Assert.True(0.0.IsEqualTo(-0.0));
            Assert.True(((float?)null).IsEqualTo((float?)null));
            Assert.False(((float?)2f).IsEqualTo((float?)null));
            Assert.False(float.NaN.IsEqualTo(float.NaN, 1f));
        }

        private class Sample : NotifyPropertyChanged
        {
            public int Value
            {
                // OnPropertyChanged gets no name here; the test below expects the calling
                // property's name to be filled in.
                set { OnPropertyChanged(); }
            }
        }

        [Fact]
        public void NoticeIsNamedAfterTheCallingProperty()
        {
            Sample sample = new Sample();
            List<string> names = new List<string>();
            sample.PropertyChanged += (s, e) => names.Add(e.PropertyName);
            sample.Value = 1;
            Assert.Equal("Value", Assert.Single(names));
        }
    }
}
