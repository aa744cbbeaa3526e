namespace Lorrara.Tdf.Pdf
{
    /// <summary>
    /// Value 4 and value 12 are absent.
    /// </summary>
    public enum TdfPaperDocumentType
    {
        HeadDocument = 1,       //голова
        ChildDocument = 2,      //подчиненный документ
        DocumentAttach = 3,     //приложение к документу
        PackageReceipt = 5,     //расписка
        Procuration = 6,        //доверенность
        PaymentDuty = 7,        //платежка
        Letter = 8,             //письмо
        PackageRefuse = 9,      //отказной пакет
        MfcList = 10,           //предварительный бланк документов
        /// <summary>
        /// The sample packages use only HeadDocument, ChildDocument, DocumentAttach,
        /// PackageReceipt, Procuration and PaymentDuty.
        /// </summary>
        SoFile = 11,            //опись документов внесистемной проблемы LORRARA
        SoPack = 13,            //СО_Архив с делом одиночного учета
        RefuseDocument = 14,    //отказной документ
        Rpo = 15                //предварительный контейнер
    }
}
