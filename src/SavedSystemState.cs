using System;
using System.Xml.Serialization;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Versioning;

namespace IAStorUtil
{
    /// <summary>
    /// Read/Write the RST's imSystemState.  This will get called when RST starts,
    /// we will get the state of the system as it was when RST (or event agent) last
    /// ran.  This is the same data we serialize to the imSystemState
    /// </summary>
    public static class SavedSystemState
    {
        /// <summary>
        /// Serialises reads and writes of the state file within this process only.
        /// </summary>
        private static object _lock = new Object();

        /// <summary>
        /// Saving is refused until a read has been attempted, whether it succeeded or not, so a
        /// save can't overwrite the file before the stored state has been loaded.
        /// </summary>
        private static bool dataRetrievalAttempted = false;

        /// <summary>
        /// Read the saved system state. Since the current implementation expects the structure to stay the same for
        /// future versions of RST, something we will try and plan to keep true for all RST releases, this will return
        /// a null data member if the de-serialization fails which would be consistant with an uninitialized value for
        /// a given RST release
        /// </summary>
        public static SystemData ReadSystemState()
        {
            // Any failure returns null, not an empty SystemData, so callers must treat null as
            // having no previous state.
            SystemData newData = new SystemData();
            lock (_lock)
            {
                try
                {
                    // Set before the read is tried, so a missing or unreadable file still allows
                    // later saves.
                    dataRetrievalAttempted = true;
                    XmlSerializer s = new XmlSerializer(typeof(SystemData));
                    string path = getFilePath();
                    using (StreamReader sr = new StreamReader(path))
                    {
                        newData = s.Deserialize(sr) as SystemData;
                    }
                }
                catch (IOException)
                {
                    newData = null;
                }
                catch (InvalidOperationException)
                {
                    // we need to reset the RST state after an upgrade, it will always fail...
                    newData = null;
                }
                catch (Exception)
                {
                    newData = null;
                }
            }
            return newData;
        }
        /// <summary>
        /// Writes the system state. Since the current implementation expects the structure to stay the same for
        /// future versions of RST, something we will try and plan to keep true for all RST releases
        /// </summary>
        public static void SaveSystemState(SystemData data)
        {
            lock (_lock)
            {
                // only save the result of the data gathering to file if a gather has been performed to seed the
                // SystemData with valid data.  Need to guard against saving RAW data when the class is inited except in
                // the font end preload context
                if (dataRetrievalAttempted == true)
                {
                    try
                    {
                        // Serialises with the runtime type of data, so a null data throws here and
                        // is swallowed below, and nothing is written.
                        XmlSerializer s = new XmlSerializer(data.GetType());
                        string path = getFilePath();
                        using (StreamWriter sw = new StreamWriter(path))
                        {
                            s.Serialize(sw, data);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }



        /// <summary>
        /// Get the file path where we will write and read our state
        /// </summary>
        /// <returns></returns>
        private static string getFilePath()
        {
            // Fallback is a relative file name, which resolves against the current working
            // directory.
            string path = "SystemData.xml";
            try
            {
                Assembly a = Assembly.GetExecutingAssembly();
                if (a != null)
                {
                    FileVersionInfo info = FileVersionInfo.GetVersionInfo(a.Location);
                    if (info != null)
                    {
                        // The folder is Common Program Files\CompanyName\ProductName from this
                        // assembly's version info, created if missing.
                        string cpf = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                        if (!String.IsNullOrEmpty(cpf))
                        {
                            string testPath = Path.Combine(Path.Combine(cpf, info.CompanyName), info.ProductName);
                            DirectoryInfo dir = new DirectoryInfo(testPath);
                            if ((dir != null) && !dir.Exists)
                            {
                                dir = Directory.CreateDirectory(testPath);
                            }
                            if (dir != null)
                            {
                                path = Path.Combine(testPath, "SystemData.xml");
                            }
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
            }
            catch (ArgumentException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (PathTooLongException)
            {
            }
            catch (DirectoryNotFoundException)
            {
            }
            catch (NotSupportedException)
            {
            }
            // Only the listed exceptions fall back to the relative path; any other exception,
            // including one from directory creation such as an IOException, propagates to the
            // caller.
            return path;
        }
    }
}
