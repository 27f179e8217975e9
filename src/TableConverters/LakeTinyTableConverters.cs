/*
 * Turns a Boolean enabled flag into one of two localized display strings, formatted with the
 * caller's culture.
 */
using System;
using System.Globalization;

namespace IAStorUtil.TableConverters
{
    public sealed class LakeTinyTableConverters
    {
        /// <summary>
        /// A private constructor stops instantiation, since the only member is static.
        /// </summary>
        private LakeTinyTableConverters()
        {
        }

        static public String GetLakeTinyEnabledDisabledDisplay(Boolean isEnabled, CultureInfo currentCulture)
        {
            // False returns the UT_3_0_38 resource, and true falls through to UT_1_0_99.
            if (false == isEnabled)
            {
                return String.Format(currentCulture, L10N.IAStorUtil.UT_3_0_38);
            }
            return String.Format(currentCulture, L10N.IAStorUtil.UT_1_0_99);
        }
    }
}
