using System;
using System.Diagnostics;
using System.Configuration;
using System.Windows.Forms;

namespace IAStorUtil.DebugLogs
{
    /// <summary>
    /// Possible debug log types
    /// </summary>
    public enum DebugLogType
    {
        Off = 0,
        EventLog,
        MessageBox,
        Console,
    }

    /// <summary>
    /// Manages logging functionality and support for multiple log types
    /// </summary>
    public static class DebugLog
    {
        /// <summary>
        /// Created only when Init selects the event log and its source can be checked; stays null
        /// otherwise, so LogEvent checks it before writing.
        /// </summary>
        private static EventLog mEventLog = null;
        /// <summary>
        /// Set once by Init; until then LogEvent and Exit do nothing, and a second Init call does
        /// not reread the config.
        /// </summary>
        private static bool mLogInitialized = false;

        private static string EVENTSOURCE = "IRST_UI";
        private static string EVENTLOG = "Application";

        /// <summary>
        /// Gets the log type.
        /// </summary>
        /// <value>
        /// The type of the log.
        /// </value>
        public static DebugLogType LogType
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes the specified log type.
        /// </summary>
        public static void Init()
        {
            if (!mLogInitialized)
            {
                // A missing key or unrecognised value falls to the default branch, so the event
                // log is the log type unless the config says otherwise.
                switch (ConfigurationManager.AppSettings["DEBUG_LOG_TYPE"])
                {
                    case "CONSOLE":
                        LogType = DebugLogType.Console;
                        break;
                    case "MESSAGE_BOX":
                        LogType = DebugLogType.MessageBox;
                        break;
                    case "OFF":
                        LogType = DebugLogType.Off;
                        break;
                    case "EVENT_LOG":
                    default:
                        LogType = DebugLogType.EventLog;
                        InitializeEventLog();
                        break;
                }

                // Set after the switch, so the LogEvent call made from InitializeEventLog during
                // this switch returns without writing.
                mLogInitialized = true;
            }
        }

        /// <summary>
        /// Checks the application config and, if requested, deletes the event log source.
        /// </summary>
        public static void Exit()
        {
            if (!mLogInitialized)
            {
                return;
            }

            // Get exit type
            string exitLogType = ConfigurationManager.AppSettings["EXIT_EVENTLOG"];
            // Only the exact value SOURCE_DELETE removes the source; any other value or a missing
            // key leaves it registered.
            if (exitLogType == "SOURCE_DELETE")
            {
                DeleteEventLogSource();
            }
        }

        /// <summary>
        /// Writes the the event log.
        /// </summary>
        /// <param name="eventToLog">The event to write to the debug log.</param>
        public static void LogEvent(string eventToLog)
        {
            if (!mLogInitialized)
            {
                return;
            }

            switch (LogType)
            {
                // Any value outside the named members is treated like Off and writes nothing.
                default:
                case DebugLogType.Off:
                    break;
                case DebugLogType.Console:
                    Console.WriteLine(eventToLog);
                    break;
                case DebugLogType.MessageBox:
                    // Blocks the calling thread until the user closes the box, once per logged
                    // message.
                    MessageBox.Show(eventToLog, EVENTSOURCE);
                    break;
                case DebugLogType.EventLog:
                    if (mEventLog != null)
                    {
                        mEventLog.WriteEntry(eventToLog);
                    }              
                    break;
            }
        }

        /// <summary>
        /// Initializes the event log.
        /// </summary>
        /// <returns>always returns true</returns>
        private static bool InitializeEventLog()
        {
            // Create ability to write to the event log
            mEventLog = new EventLog("IRSTUI_DebugLog");

            try
            {
                // Checking or creating a source can throw SecurityException without sufficient
                // rights; the event log is then dropped, so later writes do nothing.
                if (!EventLog.SourceExists(EVENTSOURCE))
                {
                    EventLog.CreateEventSource(EVENTSOURCE, EVENTLOG);
                }
            }
            catch (System.Security.SecurityException)
            {
                LogEvent("Security Exception");
                mEventLog = null;
                return true;
            }
            mEventLog.Source = EVENTSOURCE;
            mEventLog.Log = EVENTLOG;

            return true;
        }

        /// <summary>
        /// Returns true whether or not a source existed to delete.
        /// </summary>
        private static bool DeleteEventLogSource()
        {
            if (EventLog.SourceExists(EVENTSOURCE))
            {
                EventLog.DeleteEventSource(EVENTSOURCE);
            }

            return true;
        }
    }
}
