namespace Ixrivo.Fias.Models
{
    /// <inheritdoc cref="Contract.Spas.INoticeAddress"/>
    internal class NoticeAddressImplementation : Contract.Spas.INoticeAddress
    {
        /// <inheritdoc/>
        public string FullName { get; set; }

        /// <inheritdoc/>
        public string Oktmo { get; set; }

        /// <inheritdoc/>
        public string RegionCode { get; set; }

        /// <inheritdoc/>
        public string CadastralNumber { get; set; }

        /// <inheritdoc/>
        public Contract.Spas.AddressType AddressViewType { get; set; }

        /// <inheritdoc/>
        public string ParentGuid { get; set; }

        /// <inheritdoc/>
        public Contract.Spas.IStructuredAddress Address { get; set; }
    }
}
