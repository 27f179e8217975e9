/*
 * Holds the schedule for a verify-and-repair task: enable and auto-repair flags, date, time,
 * recurrence, weekdays and day of month. It stores the schedule as Schedule.xml in a common
 * program files folder named from the assembly's company and product. Write serializes the
 * instance under a static lock and retries once after a short pause if the first attempt throws an
 * IOException. Create ignores the instance it is called on and returns either the file's contents
 * or a new instance with default date, time and recurrence. GetFilePath supplies only the folder,
 * and both methods append the file name.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using IAStorUtil.DebugLogs;

namespace IAStorUtil.Preferences
{
    [Serializable]
    public class VerifyRepairSchedulerSettings
    {
        #region Members

        /// <summary>
        /// Static, so writes from all instances are serialized; Create reads without it.
        /// </summary>
        private static object _lock = new object();

        #endregion Members

        #region Constructor

        public VerifyRepairSchedulerSettings()
        {
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// XmlSerializer stores these by name, so renaming a member makes older files fail to load
        /// and Create falls back to defaults; Once is the enum's default value.
        /// </summary>
        public enum RecurrenceOptionEnum
        {
            Once,
            Daily,
            Weekly,
            Monthly
        }

        #region Scheduler Settings View

        public bool IsEnabled { get; set; }
        public bool AutoRepair { get; set; }
        public DateTime ScheduledDate { get; set; }
        public DateTime ScheduledTime { get; set; }
        public RecurrenceOptionEnum RecurrenceOption { get; set; }
        public int RecurrenceInterval { get; set; }
        public DateTime NextScheduledTime { get; set; }

        #endregion Scheduler Settings View

        /// <summary>
        /// setDefaults leaves this null and ScheduledMonthDay zero unless the file supplied them.
        /// </summary>
        public Collection<DayOfWeek> SelectedWeekdays { get; set; }
        public int ScheduledMonthDay { get; set; }

        #endregion Properties

        #region Methods

        public void Write()
        {
            // Used only to call GetFilePath; its own values are never written.
            VerifyRepairSchedulerSettings defaults = new VerifyRepairSchedulerSettings();
            try
            {
                string sFile = defaults.GetFilePath();
                lock (_lock)
                {
                    var filepath = Path.Combine(sFile, "Schedule.xml");
                    Serializer.Serialize<VerifyRepairSchedulerSettings>(this, filepath);
                }
            }
            catch (IOException)
            {
                // One retry after 200 ms, outside the first try, so an IOException on the second
                // attempt reaches the caller; other exceptions get no retry.
                System.Threading.Thread.Sleep(200);
                string sFile = defaults.GetFilePath();
                lock (_lock)
                {
                    var filepath = Path.Combine(sFile, "Schedule.xml");
                    Serializer.Serialize<VerifyRepairSchedulerSettings>(this, filepath);
                }
            }
        }

        public VerifyRepairSchedulerSettings Create()
        {
            // A new instance, not this one, so the object Create is called on stays unchanged.
            VerifyRepairSchedulerSettings settings = new VerifyRepairSchedulerSettings();
            try
            {
                var s = new XmlSerializer(typeof (VerifyRepairSchedulerSettings));

                using (var fs = new StreamReader(Path.Combine(settings.GetFilePath(), "Schedule.xml")))
                    settings = s.Deserialize(fs) as VerifyRepairSchedulerSettings;
            }
            catch (IOException)
            {
                // The failed assignment left settings as the new instance; a missing file or
                // folder arrives as IOException.
                setDefaults(settings);
            }
            catch (InvalidOperationException)
            {
                // Malformed XML or an unknown enum name surfaces as InvalidOperationException.
                setDefaults(settings);
            }

            return settings;
        }

        private static void setDefaults(VerifyRepairSchedulerSettings schedulerView)
        {
            // Only these four are set; IsEnabled and AutoRepair stay false, and NextScheduledTime
            // stays DateTime.MinValue.
            schedulerView.ScheduledDate = DateTime.Now;
            schedulerView.ScheduledTime = DateTime.Now;
            schedulerView.RecurrenceOption = RecurrenceOptionEnum.Once;
            schedulerView.RecurrenceInterval = 1;
        }

        /// <summary>
        /// Returns the folder rather than the file, so callers add "Schedule.xml". Without the
        /// common folder, or on a caught error, it returns the working directory (an empty path).
        /// </summary>
        public string GetFilePath()
        {
            string FilePath = string.Empty;
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                if (assembly != null)
                {
                    FileVersionInfo v = FileVersionInfo.GetVersionInfo(assembly.Location);
                    if (v != null)
                    {
                        string CommonProgramFiles = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                        if (!string.IsNullOrEmpty(CommonProgramFiles))
                        {
                            // With common files at C:\Common, company A and product B this gives
                            // C:\Common\A\B; a null name throws ArgumentNullException, caught as
                            // ArgumentException.
                            string folderPath = Path.Combine(Path.Combine(CommonProgramFiles, v.CompanyName), v.ProductName);
                            DirectoryInfo folder = new DirectoryInfo(folderPath);
                            if ((folder != null) && !folder.Exists)
                                folder = Directory.CreateDirectory(folderPath);

                            // Assigned only once the folder exists or was created, so a failed
                            // creation leaves the empty path.
                            if (folder != null)
                                FilePath = folderPath;
                        }
                    }
                }
            }
            catch (FileNotFoundException fnfex)
            {
                DebugLog.LogEvent("VerifyRepairSchedulerSettings.cs. GetFilePath:" + fnfex.Message);
            }
            catch (ArgumentException ae)
            {
                DebugLog.LogEvent("VerifyRepairSchedulerSettings.cs. GetFilePath:" + ae.Message);
            }
            catch (UnauthorizedAccessException ex)
            {
                DebugLog.LogEvent("VerifyRepairSchedulerSettings.cs. GetFilePath:" + ex.Message);
            }
            catch (PathTooLongException tex)
            {
                DebugLog.LogEvent("VerifyRepairSchedulerSettings.cs. GetFilePath:" + tex.Message);
            }
            catch (DirectoryNotFoundException dnf)
            {
                DebugLog.LogEvent("VerifyRepairSchedulerSettings.cs. GetFilePath:" + dnf.Message);
            }
            catch (NotSupportedException nex)
            {
                DebugLog.LogEvent("VerifyRepairSchedulerSettings.cs. GetFilePath:" + nex.Message);
            }

            return FilePath;
        }

        #endregion Methods
    }
}
