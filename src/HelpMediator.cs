using System.Diagnostics;
using System.IO;

namespace IAStorUtil
{
    using System;

    /// <summary>
    /// Tracks at most one help viewer process at a time.
    /// </summary>
    public static class HelpMediator
    {
        private const string HelpExeFileName = "IAStorHelp.exe";
        private static readonly string HelpPath;
        private static Process helpProcess;

        static HelpMediator()
        {
            // Resolved once against the application base directory, so the working directory does
            // not matter.
            HelpPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, HelpExeFileName);
        }

        public static bool Launch(string location = null)
        {
            try
            {
                CloseRunningInstance();

                var startInfo = string.IsNullOrEmpty(location)
                    ? new ProcessStartInfo(HelpPath)
                    : new ProcessStartInfo(HelpPath, location);

                helpProcess = new Process { StartInfo = startInfo };
                return helpProcess.Start();
            }
            catch (Exception)
            {
                // Any failure, such as a missing executable, raises ErrorOccured with a null
                // sender and returns false instead of throwing. A process that never started is
                // not kept, so a later call does not fail on it.
                helpProcess = null;
                ErrorOccured?.Invoke(null, EventArgs.Empty);
                return false;
            }
        }

        public static event EventHandler ErrorOccured;

        public static void CloseRunningInstance()
        {
            if ((helpProcess != null) && (helpProcess.HasExited || helpProcess.CloseMainWindow()))
            {
                // Close only releases this Process object, also one whose viewer the user closed.
                // The viewer exits through its own window closing.
                helpProcess.Close();
                helpProcess = null;
            }
        }
    }
}
