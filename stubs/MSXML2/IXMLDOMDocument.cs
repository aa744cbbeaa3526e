// Stands in for the MSXML2 COM type library: the XML document interface the TAXDOCPrt print module takes
// as its optional validation report. PPDGR2 only ever passes null.
using System.Runtime.InteropServices;

namespace MSXML2
{
    [ComImport, Guid("2933BF81-7B36-11D2-B20E-00C04F983E60"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IXMLDOMDocument
    {
    }
}
