namespace Ixrivo.Lorrara.Csr.SharedTypes
{
    // Data types of the registry input service (IVxInputService). PPDGR2 runs offline through
    // InputServiceDummy, which only names them in signatures it does not serve, so they carry no members.
    public class SvedForProtokol { }
    public class SvidBlank { }
    public enum SvidBlankStatus { }
    public class SvedBlankPerson { }
    public class CertificateZapros { }
    public class ULAdrBadBasicData { }
    public class ULAdrBasicData { }
    public class ChangeRO_Record { }
    public class DocScanStatus { }
    public class DocData { }
    public class RafpObjectFP { }
    public class RafpRequestReportRecord { }
    public class FPBasicData { }
    public class FPGosRegData { }
    public class IPBasicData { }
    public interface IULBasicData { }
    public class ULBasicData { }
    public class VxControlDate { }
    public class VxBasicData { }
    public class SvedPublULVestnik { }
    public class SvedFLData { }
    public enum EARepresentationType { }
    public enum EADocReceiptType { }
    public class EATaskDescription { }
    public class SignatureItem { }
    public class Fz83ReshData { }

    /// <summary>The signed-in user of the registry client.</summary>
    public class UserInformation
    {
        public string Login { get; private set; }

        /// <summary>The service account an offline program works under: the local user's name.</summary>
        public static UserInformation GetServiceUser()
        {
            return new UserInformation { Login = System.Environment.UserName };
        }
    }
}
