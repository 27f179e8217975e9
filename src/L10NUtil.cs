using System;
using System.Configuration;
using System.Globalization;
using System.Threading;

namespace IAStorUtil
{
    public static class L10NUtil
    {
        /// <summary>
        /// Major version 5 with minor 1 or higher covers Windows XP and Server 2003.
        /// </summary>
        public static void XPFix()
        {
            // For .NET < 2.0 on an OS < Vista, the UI culture will default to 
            // the framework culture. Set it to the current culture so the
            // customer can run in a given language regardless of the OS.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT &&
                Environment.OSVersion.Version.Major == 5 &&
                Environment.OSVersion.Version.Minor >= 1)
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentCulture;
            }
        }


        public static void ChsHKFix()
        {
            //If we detect the language passed in is zh-HK switch this to zh-TW since we don't have zh-HK translations.
            if(String.Compare(CultureInfo.CurrentUICulture.Name, "zh-HK", StringComparison.OrdinalIgnoreCase) == 0)
                SwitchToCulture("zh-TW");
        }

        //This function will modify the Cuture and UI culture of the current application
        public static void SwitchToCulture(string culture)
        {
            //make sure someone didn't pass us an empty string
            if (!string.IsNullOrEmpty(culture))
            {
                //Set the culture and UI culture
                Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            }
        }

        /// <summary>
        /// Order matters: the configured culture is applied last, so it overrides both fixes,
        /// including the zh-HK to zh-TW switch.
        /// </summary>
        public static void SetCulture()
        {
            XPFix();
            ChsHKFix();

            //Set the culture if it is in the application config (used by the service)
            var language = ConfigurationManager.AppSettings["culture"];
            // A missing or empty "culture" setting keeps the result of the fixes. An unknown
            // culture name throws CultureNotFoundException.
            if (!string.IsNullOrEmpty(language))
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo(language);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
            }

        }
    }
}
