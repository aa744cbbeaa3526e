namespace Lorrara.Tdf.Pdf
{
    /// <summary>
    /// Values 1 to 15 run in sequence, then jump to 95 for Destroyed.
    /// </summary>
    public enum TdfPaperState
    {
        Registered = 1,         //документ принял
        Transfering = 2,        //передача
        RejectedTare = 3,       //отклонен тарой
        AcceptedTare = 4,       //принят тарой
        Missed = 5,             //утрачен
        OnStorage = 6,          //в хранилище на складе
        Extracted = 7,          //изыскан
        Issued = 8,             //выдан
        Lost = 9,               //исключен
        ServiceFound = 10,      //служебный изъят
        ServiceWaiting = 11,    //находится на служебном изыскании
        Wanted = 12,            //в розыске
        /// <summary>
        /// The state a document reaches after annulment.
        /// </summary>
        Annulled = 13,          //аннулован
        Damaged = 14,           //поврежден
        Discrepancy = 15,       //утрачен в передаче
        Destroyed = 95          //уничтожен
    }
}
