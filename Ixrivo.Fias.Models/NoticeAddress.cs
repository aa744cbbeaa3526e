/*
 * Maps address data between the NoticeAddress data class and the INoticeAddress contract by
 * copying each property, with one extension method per direction. The snake_case names do not
 * always match the contract ones: address_type pairs with AddressViewType. The nested structured
 * address is converted through its own GetImplementation or GetInterface and stays null when
 * absent. NoticeAddressImplementation is internal, so code outside this assembly reaches it only
 * as the INoticeAddress returned by GetInterface.
 */
using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Models
{
    public class NoticeAddress
    {
        public string full_name { get; set; }

        public string oktmo { get; set; }

        public string region_code { get; set; }

        public string cadastral_number { get; set; }

        public AddressType address_type { get; set; }

        public string parent_guid { get; set; }

        public StructuredAddress address { get; set; }
    }

    public static class NoticeAddressJsonExtension
    {
        public static NoticeAddress GetImplementation(this INoticeAddress source)
            => new NoticeAddress
            {
                address = source.Address?.GetImplementation(),
                full_name = source.FullName,
                address_type = source.AddressViewType,
                cadastral_number = source.CadastralNumber,
                oktmo = source.Oktmo,
                region_code = source.RegionCode,
                parent_guid = source.ParentGuid,
            };

        public static INoticeAddress GetInterface(this NoticeAddress source) => new NoticeAddressImplementation(source);
    }

    class NoticeAddressImplementation : INoticeAddress
    {
        public string FullName { get; set; }

        public string Oktmo { get; set; }

        public string RegionCode { get; set; }

        public string CadastralNumber { get; set; }

        public AddressType AddressViewType { get; set; }

        public string ParentGuid { get; set; }

        public IStructuredAddress Address { get; set; }

        /// <summary>
        /// Fields are read once into a snapshot, so later edits to the NoticeAddress are not seen
        /// here, and a null source throws on the first read.
        /// </summary>
        public NoticeAddressImplementation(NoticeAddress source)
        {
            this.FullName = source.full_name;
            this.Oktmo = source.oktmo;
            this.RegionCode = source.region_code;
            this.CadastralNumber = source.cadastral_number;
            this.AddressViewType = source.address_type;
            this.ParentGuid = source.parent_guid;
            this.Address = source.address?.GetInterface();
        }
    }
}
