using System.Runtime.InteropServices;

namespace WindowsInstaller
{
    #region COM Interfaces

    /// <summary>
    /// The Windows Installer automation object (ProgID WindowsInstaller.Installer), with the members
    /// that the update import calls.
    /// </summary>
    [Guid("000C1090-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Installer
    {
        /// <summary>
        /// OpenMode 0 opens the database read-only.
        /// </summary>
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Database OpenDatabase([MarshalAs(UnmanagedType.BStr), In] string DatabasePath, [MarshalAs(UnmanagedType.Struct), In] object OpenMode);
    }

    [Guid("000C109D-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Database
    {
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        View OpenView([MarshalAs(UnmanagedType.BStr), In] string Sql);
    }

    [Guid("000C1093-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Record
    {
        /// <summary>
        /// The text of a field; fields count from 1.
        /// </summary>
        [DispId(1)]
        string this[int Field] { get; set; }
    }
    #endregion
}
