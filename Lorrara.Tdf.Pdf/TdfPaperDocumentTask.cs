namespace Lorrara.Tdf.Pdf
{
    /// <summary>
    /// Numbers are not contiguous: 4 to 7 are absent, and 90 stands apart.
    /// </summary>
    public enum TdfPaperDocumentTask
    {
        Store = 1,              //размещение в ХБ
        Scan = 2,               //только скан
        Digitize = 3,           //только цифрование
        RetroScan = 8,          //ретроданные только скан
        RetroStorePaper = 9,    //ретроданные, только размещение бумаги
        LegacyImport = 90       //нераспознанный документ
    }
}
