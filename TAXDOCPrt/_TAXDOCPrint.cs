/*
 * Declares a COM interface that .NET code uses to call a COM print component, with a BSTR string
 * property and a preview method, each bound to a fixed dispatch ID.
 */
namespace TAXDOCPrt
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    [Guid("8C514274-0492-4E93-8D94-53856728534F"), TypeIdentifier]
    [ComImport]
    public interface _TAXDOCPrint
    {
        [DispId(0x6803000e)]
        string PrintTiffFolder { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000e)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000e)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// strData is passed in and out, so the component may replace the caller's string, and the
        /// validation report may be omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030016)]
        void PreviewData([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strData, [In] int hwndParent, [In, Optional, MarshalAs(UnmanagedType.Interface)] MSXML2.IXMLDOMDocument xmlValidationReport);
    }
}
