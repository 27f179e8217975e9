/*
 * Saves and restores a window's position and size, found by window name, through an XML file in
 * the per-user application data folder named from the assembly's company and product.
 * GetWinPlacement reads the live placement and writes it. SetWinPlacement reads the file and
 * applies it only when the stored size is positive. Both public methods swallow every exception,
 * so a missing window or file does nothing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using PSIM.UILibrary;

namespace IAStorUtil.Preferences
{
    public sealed class WindowPlacementSettings
    {
        #region Constructor

        /// <summary>
        /// Private, so the class is used only through its static methods.
        /// </summary>
        private WindowPlacementSettings()
        {
        }

        #endregion Constructor

        #region Methods

		public static void GetWinPlacement(string winName, string preferenceFile)
        {
            try
            {
                int winPtr = 0;
                if (WindowsHelpers.WindowExists(winName, ref winPtr))
				{
					WindowsHelpers.PlacementStruct wp;
                    if (WindowsHelpers.GetWindowPlacement(winPtr, out wp))
                        Write(wp, preferenceFile);
                }
            }
            catch (Exception)
            {
            }
        }

		public static void SetWinPlacement(string winName, string preferenceFile)
        {
            try
            {
                int winPtr = 0;
                if (WindowsHelpers.WindowExists(winName, ref winPtr))
                {
                    WindowsHelpers.PlacementStruct wp = WindowsHelpers.CreatePlacementStruct(getFilePath(preferenceFile));
                    // A zero struct length, height or width counts as no saved placement and
                    // leaves the window where it is.
                    if (wp.StructLength > 0)
                        if(wp.MainWinDimensions.Height > 0)
                            if(wp.MainWinDimensions.Width > 0)
						        WindowsHelpers.SetWindowPlacement(winPtr, ref wp);
                }
            }
            catch (Exception)
            {
            }
        }

		private static void Write(WindowsHelpers.PlacementStruct wpStruct, string preferenceFile)
        {
            try
            {
                string FilePath = getFilePath(preferenceFile);
				Serializer.Serialize<WindowsHelpers.PlacementStruct>(wpStruct, FilePath);
            }
            catch (Exception)
            {
            }
        }

		/// <summary>
		/// Creates the folder on every call, restores included, and has no error handling of its
		/// own, so it relies on the callers' catch-all blocks.
		/// </summary>
		private static string getFilePath(string preferenceFile)
        {
            FileVersionInfo v = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            string FilePath = Path.Combine(
                Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), v.CompanyName), v.ProductName);
            Directory.CreateDirectory(FilePath);

            return Path.Combine(FilePath, preferenceFile);
        }

        #endregion Methods
    }
}
