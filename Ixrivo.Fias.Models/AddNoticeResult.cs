/*
 * Holds a single long notice id, set by property or constructor.
 */
namespace Ixrivo.Fias.Models
{
    public class AddNoticeResult
    {
        public long notice_id { get; set; }

        public AddNoticeResult() { }

        public AddNoticeResult(long value)
        {
            notice_id = value;
        }
    }
}
