namespace TAXDOCPrt
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The print module's class interface (COM, CLSID CFD2F2DD-0151-4C65-8B21-69F18718EB83), embedded as
    /// _TAXDOCPrint is: the module itself is a Windows COM server that is not installed here.
    /// </summary>
    [Guid("8C514274-0492-4E93-8D94-53856728534F")]
    [ComImport]
    public interface TAXDOCPrint : _TAXDOCPrint
    {
    }
}
