#region Using Declarations

using System;
using System.Diagnostics.CodeAnalysis;

#endregion

namespace IAStorUtil.Events
{
    /// <summary>
    /// User Settings event arguments.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Arrays need to be XML Serializable")]
    [Serializable]
    public class UserSettingsEventArgs : System.EventArgs
    {
        /// <summary>
        /// Get the current username.
        /// </summary>
        public String User { get; private set; }

        /// <summary>
        /// Creates a new UserSettingsEventArgs object.
        /// </summary>
        /// <param name="user">Get the current username.</param>
        public UserSettingsEventArgs(string user) 
        { 
            // The user name is stored exactly as passed, with no null or empty check. The type is
            // marked Serializable, so the value travels with the object when it is serialized.
            this.User = user; 
        }
    }
}
