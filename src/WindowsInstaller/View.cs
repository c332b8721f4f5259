/*
 * Declares a COM import of a dispatch-only View interface; the runtime routes each call through
 * IDispatch by the given DispId rather than by vtable slot.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WindowsInstaller
{
    #region COM Interfaces

    [Guid("000C109C-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface View
    {
        /// <summary>
        /// Params defaults to null, so callers with no parameter record can call Execute().
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Execute([MarshalAs(UnmanagedType.Interface), In] Record Params = null);

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      	[return: MarshalAs(UnmanagedType.Interface)]
		Record Fetch();

        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Close();
    }
    #endregion
}
