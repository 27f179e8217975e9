/*
 * Loads and saves one process-wide SystemPreferences object as XML. The file sits in a folder
 * under common program files, named from the executing assembly's company and product version
 * info. The class also works out that folder and a per-user application data folder as bare paths.
 * Preferences and Create re-read the file on every access and replace the cached object, while
 * Write serializes first and only then replaces the cache. File reads and writes share one static
 * lock, but Write assigns the cache outside it. When the file is missing or not valid XML, Create
 * resets the cache to defaults and writes it back through Write.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using IAStorUtil.DebugLogs;

namespace IAStorUtil.Preferences
{
    public static class SystemPreferencesBuilder
    {
        #region Members

        /// <summary>
        /// Serializes file access between Write and Create within this process; Write assigns the
        /// cache after releasing it.
        /// </summary>
        private static object _lock = new object();

        /// <summary>
        /// Last loaded or written preferences; null until the first Create or Write, and Create
        /// puts a new default-constructed object here before reading when it is null.
        /// </summary>
        private static SystemPreferences _preferences;

        #endregion

        #region Properties

        public static SystemPreferences Preferences
        {
            // Each get runs Create, so every access reopens and deserializes the file instead of
            // returning the cache.
            get { return Create(); }
        }

        #endregion

        /// <summary>
        /// Returns false only when serializing throws an IOException or access is denied; a null
        /// argument returns true and leaves the cache untouched.
        /// </summary>
        public static bool Write(SystemPreferences preferences)
        {
            bool success = true;
            try
            {
                if (preferences != null)
                {
                    // The path is resolved outside the lock; getFilePath may create the folder and
                    // falls back to a bare file name.
                    string FilePath = getFilePath();
                    lock (_lock)
                        Serializer.Serialize<SystemPreferences>(preferences, FilePath);
                }
            }
            catch (IOException)
            {
                success = false;
            }
            catch (UnauthorizedAccessException)
            {
                success = false;
            }

            // This runs whenever success is true, including for a null argument, which sets the
            // cache to null; the next Create then starts from a new object.
            if (success)
                _preferences = preferences;

            return success;
        }

        /// <summary>
        /// Loads preferences from disk, falling back to defaults and rewriting the file when it is
        /// missing or not valid XML. A locked file keeps the values read before.
        /// </summary>
        public static SystemPreferences Create()
        {
            // Gives the fallback branches an object to reset, because a failed read never reaches
            // the deserialize assignment.
            if (_preferences == null)
                _preferences = new SystemPreferences();

            try
            {
                var s = new XmlSerializer(typeof (SystemPreferences));

                string FilePath = getFilePath();
                // Deserialize and IntegrityCheck both run under the lock, so a Write from this
                // process cannot replace the file mid-read.
                lock (_lock)
                {
                    // A missing file throws FileNotFoundException, which resets and rewrites; a
                    // missing folder throws DirectoryNotFoundException, handled by the plain
                    // IOException branch.
                    using (var fs = new StreamReader(FilePath))
                        _preferences = s.Deserialize(fs) as SystemPreferences;

                    // IntegrityCheck runs only on an object actually read from the file, never on
                    // the fallback instance.
                    if (_preferences != null)
                        _preferences.IntegrityCheck();
                }
            }
            catch (FileNotFoundException)
            {
                // A missing file resets the cached object and writes it back, so the next read
                // finds a file.
                _preferences.SetDefaults();
                // The lock was released when the exception left it, so Write can take it; its
                // result is ignored, and a failed rewrite still returns the defaults.
                Write(_preferences);
            }
            catch (IOException)
            {
                // A file locked by another writer is neither reset nor overwritten.
            }
            catch (InvalidOperationException)
            {
                // XmlSerializer reports malformed or mismatched XML as InvalidOperationException;
                // the same reset and rewrite replaces the unreadable file.
                _preferences.SetDefaults();
                Write(_preferences);
            }

            return _preferences;
        }

        private static string getFilePath()
        {
            // Bare name used when any step below fails; it resolves against the process's current
            // working directory.
            string FilePath = "SystemPreferences.xml";
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                if (assembly != null)
                {
                    // A missing assembly file throws FileNotFoundException, caught below, which
                    // keeps the bare name.
                    FileVersionInfo v = FileVersionInfo.GetVersionInfo(assembly.Location);
                    if (v != null)
                    {
                        string CommonProgramFiles = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                        if (!string.IsNullOrEmpty(CommonProgramFiles))
                        {
                            // With common files at C:\Common, company A and product B, this gives
                            // C:\Common\A\B; a null name throws ArgumentNullException, caught as
                            // ArgumentException.
                            string folderPath = Path.Combine(Path.Combine(CommonProgramFiles, v.CompanyName), v.ProductName);
                            var folder = new DirectoryInfo(folderPath);
                            if ((folder != null) && !folder.Exists)
                                folder = Directory.CreateDirectory(folderPath);

                            // Set only once the folder exists or was created, so a failed creation
                            // leaves the bare name.
                            if (folder != null)
                                FilePath = Path.Combine(folderPath, "SystemPreferences.xml");
                        }
                    }
                }
            }
            catch (FileNotFoundException fne)
            {
                DebugLog.LogEvent("SystemPreferenceBuilder.cs. getFilePath:" + fne.Message);
            }
            catch (ArgumentException aex)
            {
                DebugLog.LogEvent("SystemPreferenceBuilder.cs. getFilePath:" + aex.Message);
            }
            catch (UnauthorizedAccessException ex)
            {
                DebugLog.LogEvent("SystemPreferenceBuilder.cs. getFilePath:" + ex.Message);
            }
            catch (PathTooLongException tex)
            {
                DebugLog.LogEvent("SystemPreferenceBuilder.cs. getFilePath:" + tex.Message);
            }
            catch (DirectoryNotFoundException dnf)
            {
                DebugLog.LogEvent("SystemPreferenceBuilder.cs. getFilePath:" + dnf.Message);
            }
            catch (NotSupportedException nex)
            {
                DebugLog.LogEvent("SystemPreferenceBuilder.cs. getFilePath:" + nex.Message);
            }

            return FilePath;
        }

        /// <summary>
        /// Full path of the XML file used by Create and Write; reading it may create the folder.
        /// </summary>
        public static string SystemSettingFile
        {
            get { return getFilePath(); }
        }

        /// <summary>
        /// Folder only, without the file name.
        /// </summary>
        public static string PathToSystemSetting
        {
            get { return GetPathToSystemSettingFile(); }
        }

        private static string GetPathToSystemSettingFile()
        {
            // Stays empty if the common folder is unknown or a caught exception fires before the
            // assignment.
            string path = string.Empty;
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                if (assembly != null)
                {
                    FileVersionInfo v = FileVersionInfo.GetVersionInfo(assembly.Location);
                    string CommonProgramFiles = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                    if (!string.IsNullOrEmpty(CommonProgramFiles))
                    {
                        // Assigned before the folder is created, so a failed CreateDirectory still
                        // returns this path; an ArgumentException is not caught in this method.
                        path = Path.Combine(Path.Combine(CommonProgramFiles, v.CompanyName), v.ProductName);
                        // Does nothing when the folder already exists.
                        Directory.CreateDirectory(path);
                    }
                }
            }
            catch (PlatformNotSupportedException pex)
            {
                DebugLog.LogEvent("SystemPreferenceBuilder.cs. GetPathToSystemSettingFile:" + pex.Message);
            }
            catch (UnauthorizedAccessException ex)
            {
                DebugLog.LogEvent("SystemPreferenceBuilder.cs. GetPathToSystemSettingFile:" + ex.Message);
            }
            catch (PathTooLongException tex)
            {
                DebugLog.LogEvent("SystemPreferenceBuilder.cs. GetPathToSystemSettingFile:" + tex.Message);
            }
            catch (DirectoryNotFoundException dex)
            {
                DebugLog.LogEvent("SystemPreferenceBuilder.cs. GetPathToSystemSettingFile:" + dex.Message);
            }
            catch (NotSupportedException nex)
            {
                DebugLog.LogEvent("SystemPreferenceBuilder.cs. GetPathToSystemSettingFile:" + nex.Message);
            }
            catch (System.Security.SecurityException sex)
            {
                DebugLog.LogEvent("SystemPreferenceBuilder.cs. GetPathToSystemSettingFile:" + sex.Message);
            }
            return path;
        }

        public static string PathToUserSetting
        {
            // A SecurityException from the lookup propagates to the caller here.
            get { return GetPathToUserSettingFile(); }
        }

        public static string PathToUserFile
        {
            // Same folder as PathToUserSetting, except that a SecurityException is logged and
            // becomes an empty string.
            get
            {
                string path = "";
                try
                {
                    path = GetPathToUserSettingFile();
                }
                catch (System.Security.SecurityException ex)
                {
                    DebugLog.LogEvent("SystemPreferenceBuilder.cs. PathToUserFile:" + ex.Message);
                }
                return path;
            }
        }

        private static string GetPathToUserSettingFile()
        {
            string path = string.Empty;
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                if (assembly != null)
                {
                    FileVersionInfo v = FileVersionInfo.GetVersionInfo(assembly.Location);
                    string ApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    if (!string.IsNullOrEmpty(ApplicationData))
                    {
                        // Per-user counterpart rooted at roaming application data; the path is set
                        // before CreateDirectory, so a creation failure still returns it.
                        path = Path.Combine(Path.Combine(ApplicationData, v.CompanyName), v.ProductName);
                        Directory.CreateDirectory(path);
                    }
                }
            }
            catch (PlatformNotSupportedException pex)
            {
                DebugLog.LogEvent("SystemPreferenceBuilder.cs. GetPathToUserSettingFile:" + pex.Message);
            }
            catch (UnauthorizedAccessException ex)
            {
                DebugLog.LogEvent("SystemPreferenceBuilder.cs. GetPathToUserSettingFile:" + ex.Message);
            }
            catch (PathTooLongException tex)
            {
                DebugLog.LogEvent("SystemPreferenceBuilder.cs. GetPathToUserSettingFile:" + tex.Message);
            }
            catch (DirectoryNotFoundException dex)
            {
                DebugLog.LogEvent("SystemPreferenceBuilder.cs. GetPathToUserSettingFile:" + dex.Message);
            }
            catch (NotSupportedException nex)
            {
                DebugLog.LogEvent("SystemPreferenceBuilder.cs. GetPathToUserSettingFile:" + nex.Message);
            }

            return path;
        }
    }
}
