/*
 * Value type that pairs a database error number and message with this layer's own error code and
 * message; the constants define the codes used by this layer.
 */
using System;

namespace LorreNor.Dal
{
    [Serializable]
    public struct DalErrorDetails
    {
        /// <summary> Неопределенный код ошибки. </summary>
        public const UInt32 UnspecifiedErrorCode = 0;
        /// <summary> Код ошибки "время ожидания истекло". </summary>
        public const UInt32 TimeOutErrorCode = 1;
        /// <summary> Код ошибки "Запрошена отмена". </summary>
        public const UInt32 UserRequestedCancelErrorCode = 2;
        /// <summary> Код ошибки "SnapshotTooOldErrorCode". </summary>
        public const UInt32 SnapshotTooOldErrorCode = 3;

        public DalErrorDetails(Int32 dbErrorNumber, String dbErrorMessage, UInt32 dalErrorNumber, String dalErrorMessage)
        {
            DbErrorNumber = dbErrorNumber;
            DbErrorMessage = dbErrorMessage;
            DalErrorNumber = dalErrorNumber;
            DalErrorMessage = dalErrorMessage;
        }

        public Int32 DbErrorNumber { get; set; }
        public String DbErrorMessage { get; set; }
        public UInt32 DalErrorNumber { get; set; }
        public String DalErrorMessage { get; set; }

        /// <summary>
        /// Shared default for an unrecognized error, with database number -1 and the unspecified
        /// code 0. Because this is a struct, each read of the field yields a copy, and changing
        /// that copy's properties leaves the shared value unchanged.
        /// </summary>
        public static DalErrorDetails UnspecifiedDetails = new DalErrorDetails(-1, "Неопознанная ошибка", UnspecifiedErrorCode, "При выполнении запроса произошла ошибка.");
    }
}
