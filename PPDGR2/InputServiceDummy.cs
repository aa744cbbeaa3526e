/*
 * Provides an IVxInputService that serves a few calls in process and refuses the rest. The
 * constructor builds a SPASFiasProcessor from the given URL and keeps it in a readonly field, and
 * GetFiasProcessor returns that field on every call. Both GetCurrentUser overloads return
 * UserInformation.GetServiceUser(), and both GetUL overloads return null. Every other member
 * throws NotImplementedException before reading its arguments, so a caller holding this object
 * must stay on those few paths. Nothing changes after construction, so the object carries no
 * per-call state.
 */
using CommonTaxServices.Classifiers.FIAS;
using Ixrivo.Lorrara.Csr.CommunicationContract;
using Ixrivo.Lorrara.Csr.CsrObjects;
using Ixrivo.Lorrara.Csr.SharedTypes;
using System;
using System.Collections.Generic;
using System.Data;

namespace PPDGR2
{
    /// <summary>
    /// Declared without an access modifier, so the type is internal to its assembly; its members
    /// are public so that they implement IVxInputService implicitly.
    /// </summary>
    class InputServiceDummy : IVxInputService
    {
        /// <summary>
        /// The only state. It is assigned once in the constructor and, being readonly, is never
        /// replaced, so every caller of GetFiasProcessor shares one processor.
        /// </summary>
        private readonly IFiasProcessor2 FiasProcessor;

        /// <summary>
        /// Throws on entry, so nothing is stored and no string result reaches the caller; the same
        /// holds for every member below whose body is a single throw.
        /// </summary>
        public string SaveKNPUSN(long idVx, long FID, string GUID_DOC, string KND, DateTime DATE_DOC, DateTime DATE_RECEIPT, string CODE_SKSVPD, string SOUN, string SOUNRO, string XML_DATA, string ERR_DESC)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns void, so callers see the refusal only as the exception, never as a silently
        /// skipped registration.
        /// </summary>
        public void RegisterDocument(string docRecordNumber, long id, int vidreestr)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Throws instead of returning an empty list, so a search through this object cannot be
        /// mistaken for a search with no matches.
        /// </summary>
        public List<CsrVxShortRecord> SerchVx(string numVx, DateTime? dtvx, string ogrn, string nameFio, string Soun, int VidReestr)
        {
            throw new NotImplementedException();
        }

        public CSRObjectGVxod GetGVxod(long idVx)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Neither this UL variant nor the IP variant below returns a status code; both throw
        /// regardless of the id.
        /// </summary>
        public long GetULTDFStatus(long idUL)
        {
            throw new NotImplementedException();
        }

        public long GetIPTDFStatus(long idIP)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Failure shows up as an exception, never as a false result.
        /// </summary>
        public bool SaveSertZapros(CertificateZapros certificateZapros)
        {
            throw new NotImplementedException();
        }

        public string GetSnilsByFid(long fid)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Passes URL unchanged, with null as the second argument. The processor is built here, so
        /// any exception from its constructor surfaces when this object is created, not on the
        /// first GetFiasProcessor call.
        /// </summary>
        public InputServiceDummy(string URL)
        {
            FiasProcessor = new SPASFiasProcessor(URL, null);
        }

        /// <summary>
        /// One of four MlMakePredict overloads, told apart by their parameter lists because C#
        /// cannot overload on return type. This one and the Dictionary&lt;int, int&gt; form return
        /// string, and the other two return float. All of them throw, so the out Idmodel value
        /// never reaches a caller.
        /// </summary>
        public string MlMakePredict(Dictionary<int, float> provRes, out int Idmodel, string idVidReg, int vidReestr)
        {
            throw new NotImplementedException();
        }

        public List<CertificateZapros> GetZaprosByVxId(long vxId)
        {
            throw new NotImplementedException();
        }

        public float MlMakePredict(Dictionary<int, float> provRes, out int Idmodel)
        {
            throw new NotImplementedException();
        }

        public float MlMakePredict(Dictionary<int, float> provRes, out int Idmodel, string idVidReg)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Hands back the instance built in the constructor on every call, without creating or
        /// checking anything. It is the one member that passes through to working code.
        /// </summary>
        public IFiasProcessor2 GetFiasProcessor() => FiasProcessor;

        /// <summary>
        /// The optional defaults (null strings, zero ids) are filled in at the call site; they have
        /// no effect here because the body throws first.
        /// </summary>
        public void AddChangeRO(int vidReestr, long idObj, string ogrn, int idchstatus, DateTime dtreg, long iddl, string nameFio = null, long idregOld = 0, string sproOld = null, string sproNy = null, string errortext = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Declared to return a nullable date, yet it throws instead of returning null; AddWorkDays
        /// below behaves the same way.
        /// </summary>
        public DateTime? AddDays(DateTime dtStart, int count, string region)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// First of three AddDocToVx overloads: the one further down adds vidpost, and the last
        /// also adds dtDok after numdok. The defaults here are null for both nullable parameters,
        /// zero for the numbers and an empty soun.
        /// </summary>
        public long AddDocToVx(long vxId, long IdReg, string numdok, int idviddok, int kollist, string guid, long iddl, string fileName, byte[] fileData, int? idTypeStor = default, long id = 0, Guid? guidInv = default, int TdfTaskStatus = 0, string soun = "")
        {
            throw new NotImplementedException();
        }

        public DateTime? AddWorkDays(DateTime dtStart, int count, string region)
        {
            throw new NotImplementedException();
        }

        public long CancelMassTaskChangeRO(int vidReestr, string sproOld, string sproNy, DateTime dtreg, long iddl)
        {
            throw new NotImplementedException();
        }

        public bool Decision(long id, int type, string num, long user, long spro, string F, string I, string O, string D, DateTime rd)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The out values lIdAdrNorm and lCountAdr are never assigned for the caller, because the
        /// exception leaves the method before any assignment.
        /// </summary>
        public string FCheckMassAdr(RecordAdr adr, string sCodeSPRO, out long lIdAdrNorm, out long lCountAdr)
        {
            throw new NotImplementedException();
        }

        public List<SvedForProtokol> FGetListLocalProv(long idVx, int iNumProv, int iNeedNewList, long idDL)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The four FGetListProvResult overloads are chosen by input: a record id with extra text,
        /// separate name and document fields, a RecordFL, or a CSRObjectIP. All of them throw.
        /// </summary>
        public List<SvedForProtokol> FGetListProvResult(long idVx, int iNumProv, string sDopParam)
        {
            throw new NotImplementedException();
        }

        public List<SvedForProtokol> FGetListProvResult(int iNum, string sFamFL, string sNameFL, string sOtchFL, string sINNFL, string sSerDok, string sNumDok)
        {
            throw new NotImplementedException();
        }

        public List<SvedForProtokol> FGetListProvResult(int iNum, RecordFL recFL)
        {
            throw new NotImplementedException();
        }

        public List<SvedForProtokol> FGetListProvResult(int iNum, CSRObjectIP objIP)
        {
            throw new NotImplementedException();
        }

        public string FGetMassAdr(RecordAdr adr, string sCodeSPRO, out long lIdAdrNorm)
        {
            throw new NotImplementedException();
        }

        public string FGetResultFBDProv(long idVx, int iNumProv)
        {
            throw new NotImplementedException();
        }

        public string FWriteResultToBase(CSRObjectGVxod vx, long idDL)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Does not consult the processor held in FiasProcessor; it throws like the other address
        /// checks.
        /// </summary>
        public string fValidRecAdrByFIAS(RecordAdr recAdr, out string soun, out string torm, out string index, bool isEgrip = false)
        {
            throw new NotImplementedException();
        }

        public string FReRunVxProv(long idVx, int iNumProv, string sDopParam, UserInformation userInfo, string sNumVX, string sCodeNO)
        {
            throw new NotImplementedException();
        }

        public List<ULAdrBadBasicData> GetAdrBadULByOGRN(string ogrn, long adrIdReg)
        {
            throw new NotImplementedException();
        }

        public List<ULAdrBasicData> GetAdrULByOGRN(string OGRN)
        {
            throw new NotImplementedException();
        }

        public SvidBlank GetBlankCun(string pSeria, string pNumber)
        {
            throw new NotImplementedException();
        }

        public List<SvidBlank> GetBlankList(double pIdDolg)
        {
            throw new NotImplementedException();
        }

        public List<SvidBlank> GetBlankList(UserInformation userInformation)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Because the throw comes first, the ref argument rec keeps whatever value the caller
        /// passed in.
        /// </summary>
        public bool GetChangeRORecord(long id, ref ChangeRO_Record rec)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the service user from UserInformation.GetServiceUser() on every call, without
        /// looking at any request context.
        /// </summary>
        public UserInformation GetCurrentUser()
        {
            return UserInformation.GetServiceUser();
        }

        /// <summary>
        /// Ignores authorizationPolicy, so it gives the same result as the overload above.
        /// </summary>
        public UserInformation GetCurrentUser(string authorizationPolicy)
        {
            return UserInformation.GetServiceUser();
        }

        /// <summary>
        /// Unlike GetCurrentUser, both variants that take a kodIFNS throw, so code asking for a
        /// user tied to a kodIFNS value fails here.
        /// </summary>
        public UserInformation GetCurrentUserWithKodIfns(string kodIFNS)
        {
            throw new NotImplementedException();
        }

        public UserInformation GetCurrentUserWithKodIfns(string kodIFNS, string authorizationPolicy)
        {
            throw new NotImplementedException();
        }

        public string GetDocGuid(long idreg, string numdok, int idVidDok)
        {
            throw new NotImplementedException();
        }

        public int GetStateTransferDok(long idVx, string GUID_DOC)
        {
            throw new NotImplementedException();
        }

        public string GetGuidDokKNP(long idVx, string GUID_DOC)
        {
            throw new NotImplementedException();
        }

        public List<DocScanStatus> GetDocScanStatus(List<Guid> DocList)
        {
            throw new NotImplementedException();
        }

        public List<DocData> GetDocsFromEA(string ogrn)
        {
            throw new NotImplementedException();
        }

        public string GetDoublGRN(string GRN, int vidReestr)
        {
            throw new NotImplementedException();
        }

        public List<SvedForProtokol> GetDoublReg(int iNumProv, CSRObjectGVxod vx, bool isNeedChangeVidReg = false)
        {
            throw new NotImplementedException();
        }

        public List<SvedForProtokol> GetDublGosp(long idVX, int iNumProv, string sNumDok, DateTime? dDtDok, string sKodOperat, string sNumOperac, string sNaimBank, int iVidReestr)
        {
            throw new NotImplementedException();
        }

        public List<RecordFLAdr> GetFLDataByINNPasp(string INN, string fam, string serNumDok)
        {
            throw new NotImplementedException();
        }

        public RafpObjectFP GetFP(long idFP)
        {
            throw new NotImplementedException();
        }

        public List<FPBasicData> GetFPByINN(string INN)
        {
            throw new NotImplementedException();
        }

        public List<FPGosRegData> GetGosRegByNZR(string nzr)
        {
            throw new NotImplementedException();
        }

        public string GetGosRegOldReg(string sRegNum, DateTime dDtReg, long lIdRegOrg)
        {
            throw new NotImplementedException();
        }

        public DataTable GetImageNotary(long idVx, int iNumProv, int iTypeImage)
        {
            throw new NotImplementedException();
        }

        public CSRObjectIP GetIP(string ogrnip)
        {
            throw new NotImplementedException();
        }

        public CSRObjectIP GetIP(long idIP)
        {
            throw new NotImplementedException();
        }

        public List<IPBasicData> GetIPByINN(string INN)
        {
            throw new NotImplementedException();
        }

        public List<IPBasicData> GetIPByOGRN(string OGRN)
        {
            throw new NotImplementedException();
        }

        public List<IULBasicData> GetIULByINN(string INN)
        {
            throw new NotImplementedException();
        }

        public List<VxControlDate> GetListControlDate(DateTime dtRegStart, DateTime dtRegEnd, string idSoun)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Produces no identifiers for any count, including zero; GetUUID below throws the same
        /// way.
        /// </summary>
        public string[] GetListUUID(int count, int Tdf_Type = 0)
        {
            throw new NotImplementedException();
        }

        public long GetNormAdr(RecordAdr adr)
        {
            throw new NotImplementedException();
        }

        public List<RecordNotary> GetNotary(RecordNotary notary, int num, int typeQuery = 1)
        {
            throw new NotImplementedException();
        }

        public List<FPBasicData> GetOldNZA(string inn)
        {
            throw new NotImplementedException();
        }

        public List<SvedPublULVestnik> GetPublVestnik(long idVIO, out string sError)
        {
            throw new NotImplementedException();
        }

        public List<RafpRequestReportRecord> GetRafpStatistic(DateTime dtStart, DateTime dtEnd)
        {
            throw new NotImplementedException();
        }

        public List<UserInformation> GetSignatureDoc(string kodTypeDoc, string kodIFNS)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The two GetSounByHouse overloads differ only by isEgrip. Neither assigns soun, torm or
        /// index for the caller.
        /// </summary>
        public bool GetSounByHouse(string kladrCode, string house, string korp, out string soun, out string torm, out string index, bool isEgrip)
        {
            throw new NotImplementedException();
        }

        public bool GetSounByHouse(string kladrCode, string house, string korp, out string soun, out string torm, out string index)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The three GetSounListByKladr overloads add isEgrip and then sCodeRO. All of them throw
        /// rather than returning an empty list.
        /// </summary>
        public List<string> GetSounListByKladr(string kladrCode, string house)
        {
            throw new NotImplementedException();
        }

        public List<string> GetSounListByKladr(string kladrCode, string house, bool isEgrip)
        {
            throw new NotImplementedException();
        }

        public List<string> GetSounListByKladr(string kladrCode, string house, string sCodeRO, bool isEgrip)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns null for any ogrn, and the id overload below does the same, so callers must
        /// handle a null result. These two do not throw.
        /// </summary>
        public CSRObjectUL GetUL(string ogrn)
        {
            return null;
        }

        public CSRObjectUL GetUL(long idUL)
        {
            return null;
        }

        public List<ULBasicData> GetULByINN(string INN)
        {
            throw new NotImplementedException();
        }

        public List<ULBasicData> GetULByOGRN(string OGRN)
        {
            throw new NotImplementedException();
        }

        public string GetUUID(int Tdf_Type = 0)
        {
            throw new NotImplementedException();
        }

        public List<VxBasicData> GetVxByWorkIdStatus(DateTime dtRegStart, DateTime dtRegEnd, string workId, int status, string idSoun)
        {
            throw new NotImplementedException();
        }

        public List<VxBasicData> GetVxByWorkIdTotal(DateTime dtRegStart, DateTime dtRegEnd, string workId, string idSoun)
        {
            throw new NotImplementedException();
        }

        public RecordVxdSudFL GetVxSudFl(long idvx)
        {
            throw new NotImplementedException();
        }

        public bool MassAddRefUpdate(long[] ids)
        {
            throw new NotImplementedException();
        }

        public int PrintLbl(string guidDoc)
        {
            throw new NotImplementedException();
        }

        public bool PrintPatent(string fidDocPsn, long idUser, long idSigner, out string errMes, out byte[] doc)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// There are three SaveDocument overloads. This one takes ogrn and grn, and the next takes
        /// a regSetRecordNumber. The last takes both regSetRecordNumber and ogrn, moves repType
        /// after taxAuthorityCode and adds fullNameUL. Argument order matters when calling
        /// positionally.
        /// </summary>
        public void SaveDocument(string docRecordNumber, string ogrn, string grn, string docCode, EARepresentationType repType, DateTime receiveDate, int attachPageCount, EADocReceiptType docReceiptType, string taxAuthorityCode, EATaskDescription task, string fileName, byte[] fileContent, List<SignatureItem> signatures, int vidReestr, int Tdf_Type)
        {
            throw new NotImplementedException();
        }

        public void SaveDocument(string docRecordNumber, string regSetRecordNumber, string docCode, EARepresentationType repType, DateTime receiveDate, int attachPageCount, EADocReceiptType docReceiptType, string taxAuthorityCode, EATaskDescription task, string fileName, byte[] fileContent, List<SignatureItem> signatures, int vidReestr, int Tdf_Type)
        {
            throw new NotImplementedException();
        }

        public void SaveDocument(string docRecordNumber, string regSetRecordNumber, string ogrn, string docCode, DateTime receiveDate, int attachPageCount, EADocReceiptType docReceiptType, string taxAuthorityCode, EARepresentationType repType, EATaskDescription task, string fileName, byte[] fileContent, List<SignatureItem> signatures, string fullNameUL, int vidReestr, int tdfType)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Tdf_Type and orderPeriod default to zero at the call site.
        /// </summary>
        public void SaveDocuments(string ogrn, EARepresentationType repType, EADocReceiptType docReceiptType, EATaskDescription task, List<DocData> docDataList, int Tdf_Type = 0, int orderPeriod = 0)
        {
            throw new NotImplementedException();
        }

        public bool SaveResultProv(long value, int iNumProv, int iResutlProv, string sErrMsg)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The return type is spelled System.IServiceProvider in full. The method throws, so no
        /// provider is available through this object.
        /// </summary>
        public System.IServiceProvider ServiceCollection1()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// First of three SetBlankStatus overloads. This one identifies the blank by series and
        /// number with a numeric pIdDolg. The next swaps pIdDolg for a UserInformation and a
        /// SvedBlankPerson, and the last takes a SvidBlank object instead of series and number.
        /// </summary>
        public bool SetBlankStatus(string pSeria, string pNumber, SvidBlankStatus pStatus, DateTime pDate, double pIdDolg, double pKnd = 0, double pIdReg = 0)
        {
            throw new NotImplementedException();
        }

        public long SetDocTDFStatus(Guid guid, long id, int TdfTaskStatus = 0, long vxId = 0)
        {
            throw new NotImplementedException();
        }

        public bool SetBlankStatus(string pSeria, string pNumber, SvidBlankStatus pStatus, DateTime pDate, UserInformation userInformation, SvedBlankPerson svedBlankPerson, double pKnd = 0, double pIdReg = 0)
        {
            throw new NotImplementedException();
        }

        public bool SetBlankStatus(SvidBlank svidBlank, SvidBlankStatus pStatus, DateTime pDate, UserInformation userInformation, double pKnd = 0, double pIdReg = 0)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The paper-in and paper-out setters share a signature and both throw, so neither records
        /// a date or a comment.
        /// </summary>
        public void SetChangeROPaperIn(long id, long iddl, DateTime dt, string comment)
        {
            throw new NotImplementedException();
        }

        public void SetChangeROPaperOut(long id, long iddl, DateTime dt, string comment)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns a long, yet it throws for any input, as does CancelMassTaskChangeRO above.
        /// </summary>
        public long SetMassTaskChangeRO(int vidReestr, string sproOld, string sproNy, DateTime dtreg, long iddl)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// sErrorFunc is not assigned for the caller, because the exception comes first.
        /// </summary>
        public List<SvedFLData> SetProvDeathFLWithCUN(long lFID, out string sErrorFunc)
        {
            throw new NotImplementedException();
        }

        public void SetTaskChangeRO(int vidReestr, long idObj, string OGRN, string nameFio, long idregOld, string sproOld, string sproNy, DateTime dtReg, long iddl)
        {
            throw new NotImplementedException();
        }

        public string WriteNewVxSudFL(long idvx, long idvxnew, int act, long idDl)
        {
            throw new NotImplementedException();
        }

        public string WriteVipToJournal(string OGRN, int VipSved, DateTime SostDate, string NumResh, UserInformation userInformation)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The fourth MlMakePredict overload, keyed by a Dictionary&lt;int, int&gt; and without an
        /// out parameter.
        /// </summary>
        public string MlMakePredict(Dictionary<int, int> provRes)
        {
            throw new NotImplementedException();
        }

        public FPBasicData GetFPByNZA(string NZA)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Same parameters as the first AddDocToVx plus vidpost, which defaults to zero.
        /// </summary>
        public long AddDocToVx(long vxId, long IdReg, string numdok, int idviddok, int kollist, string guid, long iddl, string fileName, byte[] fileData, int? idTypeStor = default, long id = 0, Guid? guidInv = default, int TdfTaskStatus = 0, string soun = "", int vidpost = 0)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This retro scan insert, the lookup after it and RegisterCsrFolder all throw, so no
        /// folder or record id is produced.
        /// </summary>
        public void InsertVxToRetroScan(long IdReg, long id_obj, string ogrn, string grn, DateTime dtreg, long idvidreg, int vidreestr, string folderGUID)
        {
            throw new NotImplementedException();
        }

        public long GetIdVxToRetroScan(long idReg)
        {
            throw new NotImplementedException();
        }

        public void RegisterCsrFolder(string docRecordNumber, DateTime dtVx, string numVx, long vxId, long idVidreg, int vidReestr)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Differs from the previous overload by the dtDok parameter placed after numdok.
        /// </summary>
        public long AddDocToVx(long vxId, long IdReg, string numdok, DateTime dtDok, int idviddok, int kollist, string guid, long iddl, string fileName, byte[] fileData, int? idTypeStor = default, long id = 0, Guid? guidInv = default, int TdfTaskStatus = 0, string soun = "", int vidpost = 0)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Implemented explicitly, so it can be called only through a reference typed as
        /// IVxInputService, not through an InputServiceDummy variable; it throws either way.
        /// </summary>
        long IVxInputService.AddJisklDocToVx(Fz83ReshData reshData, string numDok, DateTime dtDok, int idVidDok, int pageCount, Guid guid, long idDl, string soun)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Also an explicit implementation; it produces no Guid and registers no folder.
        /// </summary>
        Guid IVxInputService.JisklGetUuidAndRegisterFolder(Fz83ReshData reshData)
        {
            throw new NotImplementedException();
        }
    }

}
