using System;
using System.Runtime.Remoting;
using System.Threading;
using IAStorUtil.Preferences;

namespace IAStorUtil.Remoting
{
    /// <summary>
    /// Class used to retrieve information from the storage processor
    /// <para>Code in this class often uses a number of exception catches.</para>
    /// <para>Prefixes having been tuned to take the failures on the 'Server' or
    /// on the 'Client' pipes for granted. The driver removal builds require this
    /// behavior.</para>
    /// </summary>
    public static class ServiceConnection
    {
        private static IServer mStorRemote;
        private static object mStorRemoteLock = new object();
        /// <summary>
        /// The timer starts pinging 60 seconds after first use of the class and then every 60
        /// seconds, on a thread-pool thread.
        /// </summary>
        private static Timer mTimer = new Timer(PingTimer, null, 60000, 60000);
        private static ObjRef mEventSinkObjRef;

        private static EventSink mEventSink = new EventSink();

        /// <summary>
        /// This is the last status reported to listeners, so a change event fires only on a real
        /// transition.
        /// </summary>
        private static volatile bool mLastConnectStatus = false;
        private static object mEventLock = new object();
        public delegate void ConnectionChangedHandler(bool connected);
        private static event ConnectionChangedHandler mConnectionChanged;

        /// <summary>
        /// Sets the time to wait between polling the service for connection status; specified in milliseconds
        /// </summary>
        public static void SetPollingPeriod(int period)
        {
            // A due time of 0 makes the first ping run at once, then repeat every period.
            mTimer.Change(0, period);
        }

        /// <summary>
        /// Event that is fired when the connection status changes; true indicates
        /// connected, false indicates no connection.
        /// </summary>
        public static event ConnectionChangedHandler ConnectionChanged
        {
            add { lock (ServiceConnection.mEventLock) { ServiceConnection.mConnectionChanged += value; } }
            remove { lock (ServiceConnection.mEventLock) { ServiceConnection.mConnectionChanged -= value; } }
        }

        public static void StopPolling()
        {
            // This stops the timer without disposing it, so SetPollingPeriod can start it again.
            mTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        public static EventSink EventSink
        {
            get { return ServiceConnection.mEventSink; }
        }


        /// <summary>
        /// Stops communicating with the server and shuts down the polling thread
        /// </summary>
        public static void Close()
        {
            // Holding the remote lock stops a ping from reconnecting while the object is shut
            // down.
            lock (mStorRemoteLock)
            {
                try
                {
                    // After Dispose, SetPollingPeriod and StopPolling throw
                    // ObjectDisposedException.
                    mTimer.Dispose();
                    if (mEventSinkObjRef != null)
                        mStorRemote.Unregister(mEventSinkObjRef);
                }
                catch
                { }

                // Disconnect runs even if unregistering fails, so the channel and sink are always
                // released.
                Disconnect();
            }
        }

        private static bool Connect()
        {
            bool rv = false;

            try
            {
                if (IAStorUtil.Remoting.Channel.Connect())
                {
                    // GetObject only builds a proxy; Register below is the first real call and
                    // fails if the server is absent.
                    ServiceConnection.mStorRemote = (IAStorUtil.Remoting.IServer)System.Activator.GetObject(typeof(IAStorUtil.Remoting.IServer), "ipc://ServerChannel/Server.rem");
                    // The sink is published so the server can call back; Register hands it the
                    // reference for event delivery.
                    mEventSinkObjRef = RemotingServices.Marshal(mEventSink, "EventSink.rem", typeof(IEventSink));
                    mStorRemote.Register(mEventSinkObjRef);
                    rv = true;
                }
            }
            catch
            {
                // Any failure part way through tears down partial state so the next call starts a
                // fresh connection.
                Disconnect();
            }

            return rv;
        }

        private static void Disconnect()
        {
            // The sink is disconnected only if it was marshaled, and the reference is cleared so
            // Close does not unregister it twice.
            if (mEventSinkObjRef != null)
            {
                RemotingServices.Disconnect(mEventSink);
                mEventSinkObjRef = null;
            }

            ServiceConnection.mStorRemote = null;
            IAStorUtil.Remoting.Channel.Disconnect();

            // Fire a false connection status event now
            OnConnectionChanged(false);
        }

        /// <summary>
        /// A null proxy means "not connected", so every call here tries to reconnect first and
        /// reports the result.
        /// </summary>
        private static bool VerifyConnection()
        {
            bool rv = false;
            if (ServiceConnection.mStorRemote == null)
            {
                rv = Connect();
                OnConnectionChanged(rv);
            }
            else
                rv = true;
            return rv;
        }

        #region RemoteObjectMethods

        /// <summary>
        /// Gets the entire system data model from the storage service
        /// If a problem occurs, null will be returned.
        /// </summary>
        /// <returns>System data</returns>
        public static SystemData DataModel
        {
            get
            {
                SystemData data = null;
                // All remote calls share one lock, so calls to the service run one at a time.
                lock (mStorRemoteLock)
                {
                    if (VerifyConnection())
                    {
                        try
                        {
                            data = mStorRemote.DataModel;
                        }
                        catch
                        {
                            // A failed call drops the connection, so the next call or ping
                            // reconnects.
                            Disconnect();
                        }

                    }
                }
                return data;
            }
        }

        /// <summary>
        /// Gets the system preferences from the storage processor.  If a problem occurs, null will be returned.
        /// </summary>
        public static SystemPreferences SystemPreferences
        {
            get
            {
                SystemPreferences prefs = null;
                lock (mStorRemoteLock)
                {
                    if (VerifyConnection())
                    {
                        try
                        {
                            prefs = mStorRemote.Preferences;
                        }
                        catch
                        {
                            Disconnect();
                        }
                    }
                }
                return prefs;
            }
        }

        /// <summary>
        /// Updates the system preferences on the storage processing side
        /// </summary>
        /// <param name="preferences">New preference settings</param>
        /// <returns>true if the operation is a success, false if problems occurred</returns>
        public static bool OnSystemPreferencesChange(SystemPreferences preferences)
        {
            bool rv = false;
            lock (mStorRemoteLock)
            {
                if (VerifyConnection())
                {
                    try
                    {
                        rv = mStorRemote.OnSystemPreferencesChange(preferences);
                    }
                    catch
                    {
                        Disconnect();
                    }
                }
            }
            return rv;
        }

        /// <summary>
        /// Performs the specified action
        /// </summary>
        /// <param name="action">The action to perform, or null if setting cleared</param>
        /// <returns>true if the operation is a success, false if problems occurred</returns>
        public static bool ApplyAction(ref IAStorUtil.StorageAction.BaseAction action)
        {
            bool rv = false;
            lock (mStorRemoteLock)
            {
                if (VerifyConnection())
                {
                    try
                    {
                        // The action is passed by ref, so the service's changes to it come back to
                        // the caller.
                        rv = mStorRemote.ApplyAction(ref action);
                    }
                    catch
                    {
                        Disconnect();
                    }
                }
            }
            return rv;
        }

        /// <summary>
        /// Communicates to the service that a user settings change has occurred
        /// </summary>
        /// <remarks>
        /// the username is necessary because this method will probably be called by a different 
        /// user than the one whose settings were updated.
        /// </remarks>
        public static bool OnUserSettingsChange(String user)
        {
            bool rv = false;
            lock (mStorRemoteLock)
            {
                if (VerifyConnection())
                {
                    try
                    {
                        rv = mStorRemote.OnUserSettingsChange(user);
                    }
                    catch
                    {
                        Disconnect();
                    }
                }
            }
            return rv;
        }

        #endregion // Methods

        #region Polling

        /// <summary>
        /// Method used to ping for the server - allows events to be transmitted back from the server
        /// </summary>
        /// <returns>True, if the connection could be re-established OR the connection is already established</returns>
        public static bool Ping()
        {
            bool rv = false;
            lock (mStorRemoteLock)
            {
                if (VerifyConnection())
                {
                    try
                    {
                        rv = mStorRemote.Ping();
                    }
                    catch
                    {
                        Disconnect();
                    }
                }
            }
            return rv;
        }

        /// <summary>
        /// Used to fire off ping method by the polling timer thread
        /// </summary>
        /// <param name="state">internal state of timer</param>
        private static void PingTimer(object state)
        {
            // Runs on a timer thread; a slow call here waits on the same lock as the UI calls.
            Ping();
        }

        #endregion // Polling methods


        private static void OnConnectionChanged(bool connected)
        {
            // Both the check and the notify happen under the event lock, so two threads cannot
            // report the same change twice. Handlers run while that lock is held.
            lock (mEventLock)
            {
                if (connected != mLastConnectStatus)
                {
                    mLastConnectStatus = connected;
                    // The lock is already held, and Monitor is re-entrant, so this nested lock
                    // adds nothing.
                    lock (mEventLock)
                    {
                        if (mConnectionChanged != null)
                        {
                            mConnectionChanged(connected);
                        }
                    }
                }
            }
        }
    }
}
