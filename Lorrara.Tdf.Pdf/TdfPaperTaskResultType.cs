namespace Lorrara.Tdf.Pdf
{
    /// <summary>
    /// Варианты результата по заданиям для бумажных документов
    /// </summary>
    public enum TdfPaperTaskResultType
    {
        /// <summary>
        /// Only Success marks a completed task. The other values explain a failed one.
        /// </summary>
        Success = 1,            //успешно
        IncorrectDocument = 2,  //документ не пригоден для изыскания
        PaperLost = 3           //документ утрачен
    }
}
