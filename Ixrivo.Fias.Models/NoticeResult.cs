/*
 * Carries a notice status with its date, an optional object id and guid, an error code and
 * message, the request id, notice id and date, an expiry flag and an organization name. It
 * converts these between the NoticeResult data class and the INoticeResult contract. Both
 * directions copy all eleven properties. The only change of type is the error code, which is an
 * int? in the data class and a NoticeErrorCode? in the contract.
 */
using System;
using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Models
{
    public class NoticeResult
    {
        public NoticeStatus status { get; set; }
        public DateTime status_date { get; set; }
        public long? object_id { get; set; }
        public Guid? object_guid { get; set; }
        /// <summary>
        /// This is a plain int here; the conversions cast it to and from NoticeErrorCode?, and null
        /// maps to null.
        /// </summary>
        public int? error_code { get; set; }
        public string error_message { get; set; }
        public string request_id { get; set; }
        public long? notice_id { get; set; }
        public DateTime? notice_date { get; set; }
        public bool? expired { get; set; }
        public string organization_name { get; set; }
    }

    public static class NoticeResultJsonExtension
    {
        public static INoticeResult GetInterface(this NoticeResult source) => new NoticeResultImplementation(source);
        
        /// <summary>
        /// The enum is cast to its number, and a null ErrorCode gives a null error_code.
        /// </summary>
        public static NoticeResult GetImplamentation(this INoticeResult source) => new NoticeResult
        {
            error_code = (int?) source.ErrorCode,
            error_message = source.ErrorMessage,
            request_id = source.RequestId,
            object_guid = source.ObjectGuid,
            object_id = source.ObjectId,
            status = source.Status,
            status_date = source.StatusDate,
            notice_id = source.NoticeId,
            notice_date = source.NoticeDate,
            expired = source.Expired,
            organization_name = source.OrganizationName,
        };
    }

    class NoticeResultImplementation : INoticeResult
    {
        public NoticeStatus Status { get; set; }

        public DateTime StatusDate { get; set; }

        public long? ObjectId { get; set; }

        public Guid? ObjectGuid { get; set; }

        public NoticeErrorCode? ErrorCode { get; set; }

        public string ErrorMessage { get; set; }

        public string RequestId { get; set; }

        public long? NoticeId { get; set; }

        public DateTime? NoticeDate { get; set; }

        public bool? Expired { get; set; }

        public string OrganizationName { get; set; }

        public NoticeResultImplementation(NoticeResult source)
        {
            Status = source.status;
            StatusDate = source.status_date;
            ObjectId = source.object_id;
            ObjectGuid = source.object_guid;
            // The cast does not check that the number names a defined NoticeErrorCode member. An
            // unknown code in error_code therefore comes through as that number rather than
            // failing.
            ErrorCode = (NoticeErrorCode?) source.error_code;
            ErrorMessage = source.error_message;
            RequestId = source.request_id;
            NoticeId = source.notice_id;
            NoticeDate = source.notice_date;
            Expired = source.expired;
            OrganizationName = source.organization_name;
        }
    }
}
