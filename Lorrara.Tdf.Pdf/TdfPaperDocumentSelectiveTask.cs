namespace Lorrara.Tdf.Pdf
{
    /// <summary>
    /// Numbered 5 and 6 so that they do not overlap with the TdfPaperDocumentTask values 1 to 3.
    /// </summary>
    public enum TdfPaperDocumentSelectiveTask
    {
        Issue = 5,          //выдача (передача) документов
        SelectiveScan = 6   //выборочная обработка - только скан, для добавления оказанной услуги
    }
}
