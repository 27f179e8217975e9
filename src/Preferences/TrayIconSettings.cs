/*
 * Holds four tray-icon display flags and stores them as NaiSettings.xml in a per-user application
 * data folder named from the assembly's company and product. Create deserializes a new instance
 * from that file. When the file is missing, unreadable or yields null, Create returns one with
 * every flag true and writes nothing. Write serializes the current instance to the same path under
 * a static lock shared by all instances.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using IAStorUtil.DebugLogs;

namespace IAStorUtil.Preferences
{
    public class TrayIconSettings
    {
        #region Members

        /// <summary>
        /// Static, so writes from different instances are serialized; Create reads without taking
        /// it.
        /// </summary>
        private static object _lock = new object();

        #endregion

        #region Constructor

        public TrayIconSettings() { }

        #endregion

        #region Properties

        /// <summary>
        /// A plain new instance has all four false; only setDefaults turns them on.
        /// </summary>
        public bool ShowError { get; set; }
        public bool ShowWarning { get; set; }
        public bool ShowInfo { get; set; }
        public bool ShowIcon { get; set; }

        #endregion

        #region Methods

        public void Write()
        {
            var defaults = new TrayIconSettings();
            try
            {
                string FilePath = getFilePath();
                lock (_lock)
                    Serializer.Serialize<TrayIconSettings>(this, FilePath);
            }
            catch (IOException)
            {
                // Only the local defaults object changes here; this instance and the file stay as
                // they were, and the IOException does not reach the caller.
                setDefaults(defaults);
            }
        }

        public static TrayIconSettings Create()
        {
            var settings = new TrayIconSettings();
            try
            {
                var s = new XmlSerializer(typeof (TrayIconSettings));

                using (var fs = new StreamReader(getFilePath()))
                    settings = s.Deserialize(fs) as TrayIconSettings;

                // Covers a deserialize that yields null: a fresh object is defaulted and returned
                // instead.
                if (settings == null)
                    setDefaults(settings = new TrayIconSettings());
            }
            catch (IOException)
            {
                // settings is still the first new instance because the failed assignment never
                // ran; missing file and missing folder both arrive here as IOException.
                setDefaults(settings);
            }
            catch (InvalidOperationException)
            {
                // Malformed XML surfaces from XmlSerializer as InvalidOperationException and gets
                // the same all-true defaults.
                setDefaults(settings);
            }

            return settings;
        }

        private static void setDefaults(TrayIconSettings settings)
        {
            settings.ShowError = true;
            settings.ShowIcon = true;
            settings.ShowInfo = true;
            settings.ShowWarning = true;
        }

        private static string getFilePath()
        {
            // Stays empty on failure, so the result is the bare NaiSettings.xml in the working
            // directory.
            string FilePath = string.Empty;
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                if (assembly != null)
                {
                    FileVersionInfo v = FileVersionInfo.GetVersionInfo(assembly.Location);
                    string ApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    if (!string.IsNullOrEmpty(ApplicationData))
                    {
                        // Assigned before the directory is created, so if CreateDirectory throws,
                        // this folder is still used for the file.
                        FilePath = Path.Combine(Path.Combine(ApplicationData, v.CompanyName), v.ProductName);
                        Directory.CreateDirectory(FilePath);
                    }
                }
            }
            catch (FileNotFoundException fex)
            {
                DebugLog.LogEvent("TryIconSettings.cs. getFilePath:" + fex.Message);
            }
            catch (ArgumentException aex)
            {
                DebugLog.LogEvent("TryIconSettings.cs. getFilePath:" + aex.Message);
            }
            catch (PlatformNotSupportedException pex)
            {
                DebugLog.LogEvent("TryIconSettings.cs. getFilePath:" + pex.Message);
            }
            catch (UnauthorizedAccessException uaex)
            {
                DebugLog.LogEvent("TryIconSettings.cs. getFilePath:" + uaex.Message);
            }
            catch (PathTooLongException tex)
            {
                DebugLog.LogEvent("TryIconSettings.cs. getFilePath:" + tex.Message);
            }
            catch (DirectoryNotFoundException dex)
            {
                DebugLog.LogEvent("TryIconSettings.cs. getFilePath:" + dex.Message);
            }
            catch (NotSupportedException nex)
            {
                DebugLog.LogEvent("TryIconSettings.cs. getFilePath:" + nex.Message);
            }
            return Path.Combine(FilePath, "NaiSettings.xml");
        }

        #endregion
    }
}
