/*
 * Converts address items between the wire class and AddressItemImplementation, the IAddressItem
 * exposed to callers. Scalars are copied directly. The nested details, successor reference and
 * hierarchy parts go through their own GetInterface and GetImplementation extensions, and a null
 * nested value stays null. The copy constructor used by Clone deep-copies nested objects through
 * Clone instead of sharing them, so those objects must support cloning.
 */
using Ixrivo.Fias.Contract.Spas;
using System;
using System.Linq;

namespace Ixrivo.Fias.Models
{
    /// <summary>
    /// Wire form of an address item; the snake_case names are the JSON field names.
    /// </summary>
    public class AddressItem
    {
        public long object_id { get; set; }

        public AddressLevel object_level_id { get; set; }

        public int? operation_type_id { get; set; }

        public Guid object_guid { get; set; }

        public AddressType address_type { get; set; }

        public string full_name { get; set; }

        public int region_code { get; set; }

        public bool is_active { get; set; }

        public string path { get; set; }

        public AddressDetails address_details { get; set; }

        public ObjectRef successor_ref { get; set; }

        /// <summary>
        /// Select keeps sequence order, so hierarchy parts keep their order through both
        /// conversions.
        /// </summary>
        public AddressPart[] hierarchy { get; set; }
    }

    public static class AddressItemJsonExtension
    {
        public static IAddressItem GetInterface(this AddressItem source)
        {
            return new AddressItemImplementation(source);
        }

        /// <summary>
        /// Each nested member is converted only when present, otherwise it is left null; the
        /// hierarchy becomes a new array in the same order.
        /// </summary>
        public static AddressItem GetImplementation(this IAddressItem source)
        {
            var item = new AddressItem
            {
                object_id = source.ObjectId,
                object_level_id = source.ObjectLevel,
                operation_type_id = source.OperationTypeId,
                object_guid = source.ObjectGuid,
                address_type = source.Type,
                full_name = source.FullName,
                region_code = source.RegionCode,
                is_active = source.IsActive,
                path = source.Path,
                address_details = source.Details?.GetImplementation(),
                successor_ref = source.SuccessorRef?.GetImplementation(),
                hierarchy = source.Hierarchy?.Select(s => s.GetImplementation()).ToArray()
            };
            return item;
        }
    }

    internal class AddressItemImplementation : IAddressItem, ICloneable
    {
        public long ObjectId { get; set; }

        public AddressLevel ObjectLevel { get; set; }

        public int? OperationTypeId { get; set; }

        public Guid ObjectGuid { get; set; }

        public AddressType Type { get; set; }

        public string FullName { get; set; }

        public int RegionCode { get; set; }

        public bool IsActive { get; set; }

        public string Path { get; set; }

        public IAddressDetails Details { get; set; }

        public IObjectRef SuccessorRef { get; set; }

        public IAddressPart[] Hierarchy { get; set; }

        /// <summary>
        /// Mirrors GetImplementation in reverse. A null address_details, successor_ref or hierarchy
        /// yields a null property instead of an exception.
        /// </summary>
        public AddressItemImplementation(AddressItem source)
        {
            ObjectId = source.object_id;
            ObjectLevel = source.object_level_id;
            OperationTypeId = source.operation_type_id;
            ObjectGuid = source.object_guid;
            Type = source.address_type;
            FullName = source.full_name;
            RegionCode = source.region_code;
            IsActive = source.is_active;
            Path = source.path;
            Details = source.address_details?.GetInterface();
            SuccessorRef = source.successor_ref?.GetInterface();
            Hierarchy = source.hierarchy?.Select(s => s.GetInterface()).ToArray();
        }

        public AddressItemImplementation(IAddressItem source)
        {
            ObjectId = source.ObjectId;
            ObjectLevel = source.ObjectLevel;
            OperationTypeId = source.OperationTypeId;
            ObjectGuid = source.ObjectGuid;
            Type = source.Type;
            FullName = source.FullName;
            RegionCode = source.RegionCode;
            IsActive = source.IsActive;
            Path = source.Path;
            // The cast to ICloneable comes before the null-conditional call. A null Details gives
            // null, but a non-null Details that does not implement ICloneable throws
            // InvalidCastException.
            Details = (IAddressDetails)((ICloneable)source.Details)?.Clone();
            SuccessorRef = (IObjectRef)((ICloneable)source.SuccessorRef)?.Clone();
            // Clone is called through IAddressPart itself, with no ICloneable cast. Each part is
            // copied into a new array, so the clone shares no part objects with the source.
            Hierarchy = source.Hierarchy?.Select(s => (IAddressPart)s.Clone()).ToArray();
        }

        public object Clone()
        {
            // The result is a deep copy: scalars are copied, details and successor reference are
            // cloned, and every hierarchy part is cloned.
            return new AddressItemImplementation(this);
        }
    }

}
