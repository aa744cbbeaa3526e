using System;
using CommonTaxServices.Classifiers.FIAS;
using Ixrivo.Lorrara.Csr.SharedTypes;

namespace Ixrivo.Lorrara.Csr.CommunicationContract
{
    /// <summary>
    /// The registry input service the edit forms work against. Only the members PPDGR2 reaches are
    /// declared; InputServiceDummy serves them offline.
    /// </summary>
    public interface IVxInputService
    {
        UserInformation GetCurrentUser();
        IFiasProcessor2 GetFiasProcessor();
        long AddJisklDocToVx(Fz83ReshData reshData, string numDok, DateTime dtDok, int idVidDok, int pageCount, Guid guid, long idDl, string soun);
        Guid JisklGetUuidAndRegisterFolder(Fz83ReshData reshData);
    }
}
