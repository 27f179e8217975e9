using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Reflection;

#pragma warning disable
namespace IWshRuntimeLibrary
{
    /// <summary>
    /// The GUID must match the COM interface exactly or the runtime cannot bind calls to it.
    /// </summary>
    [Guid("F935DC21-1CF0-11D0-ADB9-00C04FD58A0B"), TypeIdentifier, CompilerGenerated]
    [ComImport]
    public interface IWshShell
    {
        // Reserves the four vtable slots before CreateShortcut (SpecialFolders, Environment, Run
        // and Popup), so that the call lands on its own slot.
        void _VtblGap1_4();

        /// <summary>
        /// Dispatch id 0x3ea identifies CreateShortcut on the COM side; the returned object is an
        /// IDispatch wrapper that callers cast to IWshShortcut.
        /// </summary>
        [DispId(0x3ea)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        object CreateShortcut([MarshalAs(UnmanagedType.BStr), In] string PathLink);
        }

    /// <summary>
    /// Declares only the members used here; as a dual interface, calls go through the vtable, so
    /// member order must follow the COM layout.
    /// </summary>
    [Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B"), DefaultMember("FullName"), CompilerGenerated, TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComImport]
    public interface IWshShortcut
    {
        /// <summary>
        /// Dispatch id 0 makes FullName the default member, matching DefaultMember above.
        /// </summary>
        [DispId(0)]
        string FullName
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(0)]
            get;
        }

        // Reserves the nine vtable slots between FullName and TargetPath (Arguments, Description,
        // Hotkey and IconLocation get and put, RelativePath put).
        void _VtblGap1_9();

        /// <summary>
        /// Getter and setter share dispatch id 0x3ed because they are the two halves of one COM
        /// property.
        /// </summary>
        [DispId(0x3ed)]
        string TargetPath
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(0x3ed)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [DispId(0x3ed)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }
}
