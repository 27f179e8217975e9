namespace IAStorUtil.Preferences
{
    using System;

    /// <summary>
    /// Container for all of the settings necessary for a system that supports email notification.
    /// </summary>
    [Serializable]
    public class EmailNotificationSettings : ISystemSettings
    {
        /// <summary>
        /// Initializes a new instance of the EmailNotificationSettings class and sets the values to default.
        /// </summary>
        public EmailNotificationSettings()
        {
            // A new instance always starts from SetDefaults. Binary deserialization does not call
            // this constructor, so saved values come back exactly as stored.
            this.SetDefaults();
        }

        #region Public properties

        /// <summary>
        /// Gets or sets whether error email events should be seen in the complete history log.
        /// </summary>
        public bool ShowError { get; set; }

        /// <summary>
        /// Gets or sets whether warning email events should be seen in the complete history log.
        /// </summary>
        public bool ShowWarning { get; set; }

        /// <summary>
        /// Gets or sets whether informational email events should be seen in the complete history log.
        /// </summary>
        public bool ShowInfo { get; set; }

        /// <summary>
        /// Gets or sets whether email notification is enabled for the system. 
        /// </summary>
        public bool EnableEmail { get; set; }

        /// <summary>
        /// Gets or sets the host to use to send outgoing email.
        /// </summary>
        public string SmtpHost { get; set; }

        /// <summary>
        /// Gets or sets the port to use to send outgoing email.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Gets or sets the return email to show in emails sent by IAStor.
        /// </summary>
        public string ReturnEmail { get; set; }

        /// <summary>
        /// Gets or sets the recipient email to display in emails sent by IAStor.
        /// </summary>
        public string RecipientOneEmail { get; set; }

        /// <summary>
        /// Gets or sets the recipient two email to display in emails sent by IAStor.
        /// </summary>
        public string RecipientTwoEmail { get; set; }

        /// <summary>
        /// Gets or sets the recipient three email to display in emails sent by IAStor.
        /// </summary>
        public string RecipientThreeEmail { get; set; }
        #endregion

        #region Public methods

        /// <summary>
        /// A method that checks the integrity of the settings info to ensure that proper default values are set where applicable.
        /// <remarks>
        /// If email notification is enabled, and no email event types are displayed in the complete log, set to default 
        /// and display error email events only. If email notification is disabled set all email event types to be hidden.
        /// </remarks>
        /// </summary>
        public void IntegrityCheck()
        {
            // When email is on and both warning and info are hidden, error events are turned on so
            // at least one type shows; this overrides a saved ShowError of false. When email is
            // off, all three are cleared whatever was saved.
            if (this.EnableEmail == true)
            {
                if (this.ShowWarning == false && this.ShowInfo == false)
                {
                    this.ShowError = true;
                }
            }
            else
            {
                this.ShowError = false;
                this.ShowInfo = false;
                this.ShowWarning = false;
            }
        }

        /// <summary>
        /// Set the properties to default values. 
        /// <remarks>
        /// Does not enable email notification and hides all types of email events in the complete history log.
        /// </remarks>
        /// </summary>
        public void SetDefaults()
        {
            this.EnableEmail = false;
            this.ShowInfo = false;
            this.ShowError = false;
            this.ShowWarning = false;
            // The string settings default to null, not to empty strings.
            this.SmtpHost = null;
            this.ReturnEmail = null;
            this.RecipientOneEmail = null;
            this.RecipientTwoEmail = null;
            this.RecipientThreeEmail = null;
            this.Port = 25; // Default SMTP port
        }
        #endregion
    }
}
