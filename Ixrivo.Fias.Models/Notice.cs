/*
 * Converts notices between the snake_case Notice data class and the INotice contract in both
 * directions, copying each of the seven properties across. GetImplementation reads an INotice into
 * a new Notice. GetInterface wraps a Notice in the internal NoticeImplementation, which copies the
 * values when it is constructed. The nested address goes through the matching NoticeAddress
 * extensions, and a null address stays null on either side.
 */
using System;
using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Models
{
    public class Notice
    {
        public string sender_code { get; set; }

        public string sender_name { get; set; }

        public NoticeType notice_type { get; set; }

        public NoticeSourceType source_type { get; set; }
        
        public string request_id { get; set; }

        public DateTime request_date { get; set; }

        public NoticeAddress address { get; set; }
    }

    public static class NoticeJsonExtension
    {
        /// <summary>
        /// Calling this on a null INotice throws NullReferenceException, because source is
        /// dereferenced directly; only Address is null-guarded.
        /// </summary>
        public static Notice GetImplementation(this INotice source)
        {
            return new Notice
            {
                address = source.Address?.GetImplementation(),
                notice_type = source.Type,
                request_id = source.RequestId,
                request_date = source.RequestDate,
                sender_code = source.SenderCode,
                sender_name = source.SenderName,
                source_type = source.SourceType
            };
        }

        public static INotice GetInterface(this Notice source) => new NoticeImplementation(source);
    }

    class NoticeImplementation : INotice
    {
        public string SenderCode { get; set; }

        public string SenderName { get; set; }

        public NoticeType Type { get; set; }

        public NoticeSourceType SourceType { get; set; }
        
        public string RequestId { get; set; }

        public DateTime RequestDate { get; set; }

        public INoticeAddress Address { get; set; }

        
        /// <summary>
        /// Values are copied once here, so reassigning a field on the Notice afterwards does not
        /// change this object.
        /// </summary>
        public NoticeImplementation(Notice source)
        {
            SenderCode = source.sender_code;
            SenderName = source.sender_name;
            Type = source.notice_type;
            SourceType = source.source_type;
            RequestId = source.request_id;
            RequestDate = source.request_date;
            Address = source.address?.GetInterface();                        
        }

    }
}
