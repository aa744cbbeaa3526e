using System;

namespace Ixrivo.Fias.Models
{
    /// <inheritdoc cref="Contract.Spas.INotice"/>
    internal class NoticeImplementation : Contract.Spas.INotice
    {
        /// <inheritdoc/>
        public string SenderCode { get; set; }

        /// <inheritdoc/>
        public string SenderName { get; set; }

        /// <inheritdoc/>
        public Contract.Spas.NoticeType Type { get; set; }
        
        /// <inheritdoc/>
        public Contract.Spas.NoticeSourceType SourceType { get; set; }

        /// <inheritdoc/>
        public string RequestId { get; set; }

        /// <inheritdoc/>
        public DateTime RequestDate { get; set; }

        /// <inheritdoc/>
        public Contract.Spas.INoticeAddress Address { get; set; }
    }
}
