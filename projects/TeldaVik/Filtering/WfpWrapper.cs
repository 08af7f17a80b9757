/*
 * Declares P/Invoke bindings to the native WfpWrapper.dll, all using the cdecl convention, plus
 * the delegate types that native code calls back into. CreateWfpWrapper returns an opaque handle,
 * which every other import takes as its first argument and DisposeWfpWrapper finally receives. The
 * setOn* imports hand managed delegates to native code. Those delegates get host, path and content
 * type as BSTR strings, can write a blocking page back through a ref BSTR, and answer with a
 * ushort.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Json;

namespace TeldaVik.Filtering
{
    /// <summary>
    /// Native code keeps only a function pointer to each delegate passed to a setOn* import. The
    /// caller must therefore hold a managed reference to that delegate for as long as native code
    /// may call it, or the garbage collector can reclaim it.
    /// </summary>
    public static class WfpWrapper
    {
        // DLL imports for WfpWrapper
        [DllImport("WfpWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr CreateWfpWrapper();

        [DllImport("WfpWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DisposeWfpWrapper(IntPtr wrapper);

        [DllImport("WfpWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void invokeDebug(IntPtr wrapper);

        /// <summary>
        /// Without MarshalAs, these bool returns and parameters marshal as a four-byte Win32 BOOL,
        /// so the native side has to use that size.
        /// </summary>
        [DllImport("WfpWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool open(IntPtr wrapper);
        [DllImport("WfpWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void close(IntPtr wrapper);
        [DllImport("WfpWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool sendStatus(IntPtr wrapper, uint processId, bool parentMode);
        [DllImport("WfpWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void startNativeThread(IntPtr wrapper);
        [DllImport("WfpWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void stopNativeThread(IntPtr wrapper);
        [DllImport("WfpWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void setOnHttp(IntPtr wrapper, delHttp callback);
        [DllImport("WfpWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void setOnExtraInfo(IntPtr wrapper, delExtra callback);
        [DllImport("WfpWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void setOnContentType(IntPtr wrapper, delContentType callback);
        [DllImport("WfpWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void setOnAge(IntPtr wrapper, delAgeXml callback);
        [DllImport("WfpWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void setOnDnsInfo(IntPtr wrapper, delDnsInfo callback);
        [DllImport("WfpWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void setOnOnlineInfo(IntPtr wrapper, delOnlineInfo callback);
        /// <summary>
        /// Assigning a new string to blockingPage hands native code a freshly marshaled BSTR. The
        /// ref ushort and ref bool parameters after it likewise carry values back to the native
        /// caller.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate ushort delHttp([MarshalAs(UnmanagedType.BStr)]string host, [MarshalAs(UnmanagedType.BStr)]string path, [MarshalAs(UnmanagedType.BStr)] ref string blockingPage, uint processId, ushort uiPort, bool isIpV4, uint calloutId, ushort layerId, ref ushort iAgeDeXmlDefaultAge, ref ushort iAgeDeXmlReason, ref bool bNeedAgeDeXmlMeta);
        /// <summary>
        /// info arrives as a raw pointer with a ushort length, so the callback reads it through
        /// Marshal calls and never sees more than 65535 units.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate ushort delExtra(IntPtr info, ushort infoLength, [MarshalAs(UnmanagedType.BStr)] ref string blockingPage, uint processId, uint calloutId, ushort layerId);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate ushort delContentType([MarshalAs(UnmanagedType.BStr)]string host, [MarshalAs(UnmanagedType.BStr)]string path, [MarshalAs(UnmanagedType.BStr)]string contentType, [MarshalAs(UnmanagedType.BStr)] ref string blockingPage, uint processId, uint calloutId, ushort layerId);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate ushort delDebug([MarshalAs(UnmanagedType.BStr)] string inData, [MarshalAs(UnmanagedType.BStr)] ref string outData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate ushort delAgeXml([MarshalAs(UnmanagedType.BStr)]string host, [MarshalAs(UnmanagedType.BStr)]string path, [MarshalAs(UnmanagedType.BStr)] ref string blockingPage, uint processId, uint calloutId, ushort layerId);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate ushort delDnsInfo(IntPtr data, ushort dataLength);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate ushort delOnlineInfo(bool onlineStatus);
    }

    /// <summary>
    /// Explicit values keep the numbers fixed if members are reordered, and unknown, at zero, is
    /// what a default-initialized field of this type holds.
    /// </summary>
    public enum _content_encoding : int
    {
        unknown = 0,
        utf8 = 1,
        iso8859 = 2,
        ansi = 3
    }
}
