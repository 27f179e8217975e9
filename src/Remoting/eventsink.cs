/*
 * Turns calls made through the IEventSink interface into two .NET events that local code can
 * subscribe to. Storage data arrives wrapped in StorageEventArgs and user-settings notices carry
 * the user string in UserSettingsEventArgs. Because InitializeLifetimeService returns null, the
 * remoting lease on this MarshalByRefObject never expires.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Xml.Serialization;
using IAStorUtil;
using IAStorUtil.Events;

namespace IAStorUtil.Remoting
{
    /// <summary>
    /// Implements the IEventSink interface.  Contains the Delegates for hooking 
    /// the UserSettings and StorageData changed events.
    /// </summary>
    [Serializable]
    public sealed class EventSink : MarshalByRefObject, IEventSink
    {
        public event EventHandler<UserSettingsEventArgs> UserSettingsChanged;

        public event EventHandler<StorageEventArgs> StorageDataChanged;

        #region Constructors
        /// <summary>
        /// Overrides InitializeLifetimeService so lease doesn't expire.
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
        public override object InitializeLifetimeService()
        {
            //return null means lease will be infinite
            return null;
        }
        #endregion

        //////////////////////////////////
        //  Definintions of IEventSink  //
        //////////////////////////////////

        #region IEventSink Members

        void IEventSink.StorageDataChanged(SystemData data)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a null invocation.
            EventHandler<StorageEventArgs> handler = StorageDataChanged;
            if (handler != null)
            {
                // A handler's exception is caught and written to debug output rather than reaching
                // the caller, but handlers after it in the invocation list are skipped.
                try
                {
                    handler(this, new StorageEventArgs(data));
                }
                catch (Exception e)
                {
                    Debug.WriteLine("Client Exception: " + e.Message);
                    Debug.WriteLine("Client Stack: " + e.StackTrace);

                }
            }
        }

        void IEventSink.UserSettingsChanged(string user)
        {
            // Unlike the storage path, exceptions thrown by handlers here are not caught and reach
            // the caller.
            UserSettingsChanged?.Invoke(this, new UserSettingsEventArgs(user));
        }

        #endregion
    }
}
