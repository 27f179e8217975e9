namespace IAStorUtil.Preferences
{
    /// <summary>
    /// Controller for system settings profile.
    /// </summary>
    public interface  ISystemSettings
    {
        /// <summary>
        /// Checks there that guarantees the integgrity of the system's configuration file
        /// and data needed for the user interface. 
        /// </summary>
        void IntegrityCheck();

        /// <summary>
        /// Sets the system defaults. Only used if the config file is missing all together.
        /// </summary>
        void SetDefaults();
    }
}
