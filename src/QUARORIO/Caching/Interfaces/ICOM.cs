/*
 * Declares two COM interfaces based directly on IUnknown. Each takes two XML strings and an input
 * byte buffer and returns one or two output buffers. Callers bind by vtable slot, so method and
 * parameter order must stay fixed.
 */
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.Caching.Interfaces
{
    [Guid("E44972EA-61C2-4ee1-97D3-6840F209A8AB")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IColorConvert
    {
        /// <summary>
        /// SizeParamIndex = 2 points at inputLength, so inArray's marshalled size comes from
        /// inputLength, not inLength. Both strings cross as null-terminated UTF-16.
        /// </summary>
        int ColorConvertPreview([In] [MarshalAs(UnmanagedType.LPWStr)] string colorXML,
                                [In] [MarshalAs(UnmanagedType.LPWStr)] string imgXML, int inputLength,
                                [In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] inArray, int inLength,
                                [Out] [MarshalAs(UnmanagedType.LPArray)] out byte[] outArray);
    }

    [Guid("DBA22152-6C4C-4f42-9C3E-8AC7BF5682FE")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IColorConvertEx
    {
        int ColorConvertPreviewA([In] [MarshalAs(UnmanagedType.LPWStr)] string colorXML,
                                 [In] [MarshalAs(UnmanagedType.LPWStr)] string imgXML, int inputLength,
                                 [In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] inArray, int inLength,
                                 [Out] [MarshalAs(UnmanagedType.LPArray)] out byte[] outArray,
                                 [Out] [MarshalAs(UnmanagedType.LPArray)] out byte[] outArrayA);
    }
}
