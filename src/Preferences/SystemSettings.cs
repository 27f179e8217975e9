/*
 * Thin static facade that hands reads and saves to SystemPreferencesBuilder, so every read reloads
 * the preferences file.
 */
namespace IAStorUtil.Preferences
{
    public static class SystemSettings
    {
        #region Properties

        public static SystemPreferences SystemPreferences 
        {
            get { return SystemPreferencesBuilder.Preferences; }
        }

        #endregion

        #region Methods

        public static bool SaveSystemPreferences(SystemPreferences preferences)
        {
            return SystemPreferencesBuilder.Write(preferences);
        }

        #endregion
    }
}
