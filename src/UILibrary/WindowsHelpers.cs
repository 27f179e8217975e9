using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace PSIM.UILibrary
{
    /// <summary>
    /// Finds, reads and places the application's own Windows Forms windows.
    /// </summary>
    public static class WindowsHelpers
    {
        /// <summary>
        /// A window's placement; StructLength is zero until the struct is filled.
        /// </summary>
        public struct PlacementStruct
        {
            public int StructLength { get; set; }
            public Rectangle MainWinDimensions { get; set; }
        }

        /// <summary>
        /// Looks for an open form with the given caption and hands back its handle.
        /// </summary>
        public static bool WindowExists(string windowName, ref int handle)
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form.Text == windowName)
                {
                    handle = form.Handle.ToInt32();
                    return true;
                }
            }
            return false;
        }

        public static bool GetWindowPlacement(int handle, out PlacementStruct placement)
        {
            placement = new PlacementStruct();
            Form form = Control.FromHandle(new IntPtr(handle)) as Form;
            if (form == null)
                return false;

            placement.StructLength = Marshal.SizeOf(typeof(PlacementStruct));
            placement.MainWinDimensions = form.Bounds;
            return true;
        }

        /// <summary>
        /// Reads a placement saved as XML; a missing or unreadable file gives an empty struct.
        /// </summary>
        public static PlacementStruct CreatePlacementStruct(string path)
        {
            try
            {
                using (var reader = new StreamReader(path))
                    return (PlacementStruct)new XmlSerializer(typeof(PlacementStruct)).Deserialize(reader);
            }
            catch (IOException)
            {
            }
            catch (InvalidOperationException)
            {
            }
            return new PlacementStruct();
        }

        public static bool SetWindowPlacement(int handle, ref PlacementStruct placement)
        {
            Form form = Control.FromHandle(new IntPtr(handle)) as Form;
            if (form == null)
                return false;

            form.Bounds = placement.MainWinDimensions;
            return true;
        }
    }
}
