/*
 * Maps an nvc's cache mode to a localized display string, using the caller's culture, and adds the
 * transition progress as a whole number while a mode transition is underway.
 */
using PSI;
using StorageCommon;
using System.Globalization;
using ucl=IAStorUtil.L10N.IAStorUtil;

namespace IAStorUtil.TableConverters
{
  public sealed class NvmTableConverters
  {
    /// <summary>
    /// The private constructor blocks instantiation, since the class only exposes a static method.
    /// </summary>
    private NvmTableConverters()
    {
    }

    /// <summary>
    /// Gets the cache mode string for the given nvc, including the transition progress while a mode transition is running.
    /// </summary>
    public static string GetCacheModeString(NvcData nvc, CultureInfo currentCulture)
    {
      // A null nvc returns the same text as an unrecognized mode in the default branch.
      if (nvc == null)
      {
        return ucl.UT_1_0_58;
      }

      double progress = nvc.TransitionProgress;

      switch (nvc.NvcMode)
      {            
        case NvcModeDomain.Disabled:
          return string.Format(currentCulture, ucl.UT_10_5_31);

        case NvcModeDomain.MemoryMode:
          return string.Format(currentCulture, ucl.UT_9_5_2);

        case NvcModeDomain.UnifiedMemory:
          return string.Format(currentCulture, ucl.UT_9_5_1);

        case NvcModeDomain.IODirectTransitionToUnifiedMode:
        case NvcModeDomain.UnifiedTransitionToMemoryMode:           
          // Both transition modes share one format string, and "N0" rounds the progress to no
          // decimals, so 42.6 becomes "43".
          return string.Format(currentCulture, ucl.UT_10_5_20, progress.ToString("N0", currentCulture));

        default:
          return string.Format(currentCulture, ucl.UT_1_0_58);
      }
    }
  }
}
