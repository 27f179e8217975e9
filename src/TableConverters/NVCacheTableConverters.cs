/*
 * Turns an NVCacheTable's mode and cache size into display strings formatted for the given
 * culture, each built by filling localized resource templates. Only static members exist.
 */
using System;
using IAStorUtil.L10N;

namespace IAStorUtil.TableConverters
{
    public sealed class NvcacheTableConverters
    {
        /// <summary>
        /// The private constructor means the class is never instantiated; callers use the static
        /// methods directly.
        /// </summary>
        private NvcacheTableConverters() { }
        /// <summary>
        /// Returns the value of the CacheModeString
        /// </summary>
        public static string GetCacheModeString(NVCacheTable nt, IFormatProvider currentCulture)
        {
            // This starting value matches the default branch, so modes the switch does not name
            // still get a string.
            string modeString = IAStorUtil.L10N.IAStorUtil.UT_1_0_58;
            switch (nt.NvcacheMode)
            {
                case NVCacheMode.NVCacheModeOff:
                    {
                        modeString = IAStorUtil.L10N.IAStorUtil.UT_10_5_31;
                    }
                    break;
                case NVCacheMode.NVCacheModePerformance:
                    {
                        modeString = IAStorUtil.L10N.IAStorUtil.UT_9_5_2;
                    }
                    break;
                case NVCacheMode.NVCacheModeSafe:
                    {
                        modeString = IAStorUtil.L10N.IAStorUtil.UT_9_5_1;
                    }
                    break;
                // Both transition modes share one template that shows the completion percentage;
                // "N0" prints no decimals and adds group separators, so 1234 gives "1,234" under
                // en-US.
                case NVCacheMode.NVCacheModePerformanceToOff:
                case NVCacheMode.NVCacheModePerformanceToSafe:
                    {
                        modeString = String.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_10_5_20,
                            nt.ModeChangePercentComplete.ToString("N0", currentCulture));
                    }
                    break;
                case NVCacheMode.NVCacheModeUnknown: // fall through
                default:
                    {
                        modeString = IAStorUtil.L10N.IAStorUtil.UT_1_0_58;
                    }
                    break;
            }
            // Every mode string, including the fallback, is wrapped in one outer template.
            return String.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_10_5_10, modeString);
        }


        /// <summary>
        /// Converts the value of the Cache Size to a GB string.
        /// </summary>
        /// <returns>Cache size localized as a GB string</returns>
        public static string GetCacheTotalSizeGB(NVCacheTable nt, IFormatProvider currentCulture)
        {
            // The divisor is 1000, not 1024, so a CacheSize of 64000 formats as "64".
            return String.Format(currentCulture, IAStorUtil.L10N.IAStorUtil.UT_10_5_11,
                (nt.CacheSize / 1000).ToString("N0", currentCulture)
                );
        }
    }
}
