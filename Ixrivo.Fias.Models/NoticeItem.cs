/*
 * Pairs a notice with its id, integer status and status date, and converts that bundle between the
 * NoticeItem data class and the INoticeItem contract. Each direction builds a new object and hands
 * the nested notice to the Notice extensions, so converting an item also converts its notice and
 * that notice's address.
 */
using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Models
{
    public class NoticeItem
    {
        public long notice_id { get; set; }
        
        public int status { get; set; }
        
        public System.DateTime status_date { get; set; }
        
        public Notice notice { get; set; }

        
    }

    public static class NoticeItemJsonExtension
    {
        /// <summary>
        /// As in the reverse direction, a null Notice here stays null.
        /// </summary>
        public static NoticeItem GetImplementation(this INoticeItem source) => new NoticeItem
        {
            notice_id = source.NoticeId,
            status = source.Status,
            status_date = source.StatusDate,
            notice = source.Notice?.GetImplementation()
        };

        public static INoticeItem GetInterface(this NoticeItem source) => new NoticeItemImplementation(source);
    }

    class NoticeItemImplementation : INoticeItem
    {
        public long NoticeId { get; set; }

        public int Status { get; set; }

        public System.DateTime StatusDate { get; set; }

        public Contract.Spas.INotice Notice { get; set; }

        /// <summary>
        /// status is copied as a raw int, and no mapping to a status type happens here.
        /// </summary>
        public NoticeItemImplementation(NoticeItem source)
        {
            NoticeId = source.notice_id;
            Status = source.status;
            StatusDate = source.status_date;
            Notice = source.notice?.GetInterface();
        }
    }
}
