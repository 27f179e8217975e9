using System.Globalization;
using IAStorUtil.DebugLogs;

namespace IAStorUtil
{
    /// <summary>
    /// Log handed to LedEnclosure: each message goes to the debug log, prefixed with its level.
    /// </summary>
    public class FormattedLog
    {
        public void Info(string message)
        {
            Write(LogLevel.Info, message);
        }

        /// <summary>
        /// The message is written as given, not looked up as a localized string.
        /// </summary>
        public void ErrorNoLocalize(string message)
        {
            Write(LogLevel.Error, message);
        }

        private static void Write(LogLevel level, string message)
        {
            DebugLog.LogEvent(string.Format(CultureInfo.InvariantCulture, "{0}: {1}", level, message));
        }
    }
}
