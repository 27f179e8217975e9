using System;
using System.Linq;
using System.Security.Principal;

namespace IAStorUtil
{
    /// <summary>
    /// A collection of well defined messages IDs received by Notify Delegate
    /// </summary>
    public enum NotificationId : int
    {
        /// <summary>
        /// No enumeration for this notification ID was defined in list
        /// </summary>
        UnknownNotification = 0,    
        /// <summary>
        /// This Notification ID is the description of a user/system event
        /// </summary>
        ActionFailed        = 7300, // start at random number to try and avoid duplicates
        /// <summary>
        /// This Notification ID is the description of a user/system email failure
        /// </summary>
        EmailFailed         = 7301, 
        /// <summary>
        /// This Notification ID represent a debug logging notification from event manager
        /// </summary>
        DebugInformation    = 7302,
        /// <summary>
        /// This Notification ID represent message sent at the start of event manager
        /// </summary>
        EventManagerStarted = 7303,

    }
}
