namespace IAStorUtil.Preferences
{
    using System;
    using System.Reflection;

    [Serializable]
    public class SystemPreferences : ISystemSettings
    {
        public SystemPreferences()
        {
            // EmailSettings is created here so both property scans find it. Its setter is public,
            // so it can still be replaced or set to null.
            this.EmailSettings = new EmailNotificationSettings();
        }

        #region Public properties
        public EmailNotificationSettings EmailSettings { get; set; }
        #endregion

        #region public methods
        public void IntegrityCheck()
        {
            // Grab all of the ISystemSettings properties in this file. We don't have to hardcode the 
            // properties for checking with this method.
            PropertyInfo[] properties = this.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);

            // Every public instance property whose current value implements ISystemSettings is
            // checked. Null values and other types are skipped, so a new settings property is
            // covered without any change here.
            foreach (PropertyInfo info in properties)
            {
                ISystemSettings settings = info.GetValue(this, null) as ISystemSettings;
                if (settings != null)
                {
                    settings.IntegrityCheck();
                }
            }
        }

        public void SetDefaults()
        {
            // Grab all of the ISystemSettings properties in this file. We don't have to hardcode the 
            // properties for default setting with this method.
            PropertyInfo[] properties = this.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);

            // This uses the same scan as IntegrityCheck. A settings property set to null stays
            // null and is not recreated.
            foreach (PropertyInfo info in properties)
            {
                ISystemSettings settings = info.GetValue(this, null) as ISystemSettings;
                if (settings != null)
                {
                    settings.SetDefaults();
                }
            }
        }
        #endregion
    }
}
