/*
 * Wraps an array of NoticeItem records, converting from and to INoticeItem sequences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Models
{
    public class NoticeItemsResult
    {
        public NoticeItem[] notices { get; set; }

        public NoticeItemsResult()
        {
            notices = Array.Empty<NoticeItem>();
        }

        public NoticeItemsResult(IEnumerable<INoticeItem> source)
        {
            // ToArray enumerates source once, right away.
            notices = source.Select(s => s.GetImplementation()).ToArray();
        }

        /// <summary>
        /// Lazy: each enumeration creates new wrapper objects, and a null notices array throws.
        /// </summary>
        public IEnumerable<INoticeItem> GetNotices() => notices.Select(s => s.GetInterface());

    }
}
