/*
 * Converts street addresses between a plain data class with snake_case members and the
 * IStructuredAddress interface family. GetInterface wraps a data object in an implementation class
 * that copies its values once at construction. GetImplementation builds a new data object from any
 * interface instance. Both directions convert level by level and let absent levels stay null. The
 * data class has a separate building field with no interface counterpart, so the building is
 * carried as the house's Additional1 when crossing between the two shapes.
 */
namespace Ixrivo.Fias.Models
{
    using Contract.Spas;

    /// <summary>
    /// Every level is optional; a null member means the address has no such part.
    /// </summary>
    public class StructuredAddress
    {
        public AddressObject region { get; set; }
        public AddressObject district { get; set; }
        public AddressObject city_settlement { get; set; }
        public AddressObject city { get; set; }
        public AddressObject settlement { get; set; }
        public AddressObject street { get; set; }
        public AddressObject planning_structure { get; set; }
        public HouseObject house { get; set; }
        /// <summary>
        /// Has no matching property on IStructuredAddress; it is mapped to and from
        /// House.Additional1 instead.
        /// </summary>
        public EstateObject building { get; set; }
        public EstateObject flat { get; set; }
        public EstateObject room { get; set; }
        public string postal_code { get; set; }
        public string kladr_code { get; set; }
        public AddressLevel object_level_id { get; set; }

        public class AddressObject
        {
            public string name { get; set; }
            public string type_name { get; set; }
        }

        public class EstateObject
        {
            public string number { get; set; }
            public string type_name { get; set; }
        }

        /// <summary>
        /// Inherits number and type_name, so the house's own number sits beside up to two nested
        /// estate parts.
        /// </summary>
        public class HouseObject : EstateObject
        {
            public EstateObject additional1 { get; set; }
            public EstateObject additional2 { get; set; }
        }
    }

    /// <summary>
    /// Each pair of overloads converts one level of the address; callers use ?. so a null part
    /// stays null rather than reaching these methods, which dereference source.
    /// </summary>
    public static class StructuredAddressJsonHelper
    {
        public static IStructuredAddressObject GetInterface(this StructuredAddress.AddressObject source)
        {
            return new StructuredAddressObjectImplementation(source);
        }

        public static StructuredAddress.AddressObject GetImplementation(this IStructuredAddressObject source)
        {
            return new StructuredAddress.AddressObject {
                name = source.Name,
                type_name = source.TypeName
            };
        }

        public static IStructuredEstateObject GetInterface(this StructuredAddress.EstateObject source)
        {
            return new StructuredEstateObjectImplementation(source);
        }

        public static StructuredAddress.EstateObject GetImplementation(this IStructuredEstateObject source)
        {
            return new StructuredAddress.EstateObject {
                number = source.Number,
                type_name = source.TypeName
            };
        }

        public static IStructuredHouseObject GetInterface(this StructuredAddress.HouseObject source)
        {
            return new StructuredHouseObjectImplementation(source);
        }

        /// <summary>
        /// The nested parts go through the EstateObject overload, and a missing part stays null
        /// instead of becoming an empty object.
        /// </summary>
        public static StructuredAddress.HouseObject GetImplementation(this IStructuredHouseObject source)
        {
            return new StructuredAddress.HouseObject {
                number = source.Number,
                type_name = source.TypeName,
                additional1 = source.Additional1?.GetImplementation(),
                additional2 = source.Additional2?.GetImplementation(),
            };
        }

        /// <summary>
        /// Every level is copied into a fresh data object, so later edits to the result do not
        /// touch the source.
        /// </summary>
        public static StructuredAddress GetImplementation(this IStructuredAddress source)
        {
            var r = new StructuredAddress();

            r.region = source.Region?.GetImplementation();
            r.district = source.District?.GetImplementation();
            r.city_settlement = source.CitySettlement?.GetImplementation();
            r.city = source.City?.GetImplementation();
            r.settlement = source.Settlement?.GetImplementation();
            r.planning_structure = source.PlanningStructure?.GetImplementation();
            r.street = source.Street?.GetImplementation();
            r.house = source.House?.GetImplementation();
            // The building is read back out of the house, so it lands in both house.additional1
            // and building. For example, a house numbered 5 with Additional1 numbered 2 gives
            // house.additional1.number and building.number both as 2; with no house, building is
            // null.
            r.building = source.House?.Additional1?.GetImplementation();
            r.flat = source.Flat?.GetImplementation();
            r.room = source.Room?.GetImplementation();
            r.kladr_code = source.KladrCode;
            r.postal_code = source.PostalCode;
            r.object_level_id = source.ObjectLevel;

            return r;
        }

        public static IStructuredAddress GetInterface(this StructuredAddress source)
        {
            return new StructuredAddressImplementation(source);
        }
    }

    /// <summary>
    /// Holds copies taken in the constructor, so changes made later to the source data object are
    /// not seen here.
    /// </summary>
    class StructuredAddressImplementation : IStructuredAddress
    {
        public IStructuredAddressObject Region { get; set; }
        public IStructuredAddressObject District { get; set; }
        public IStructuredAddressObject CitySettlement { get; set; }
        public IStructuredAddressObject City { get; set; }
        public IStructuredAddressObject Settlement { get; set; }
        public IStructuredAddressObject PlanningStructure { get; set; }
        public IStructuredAddressObject Street { get; set; }
        public IStructuredHouseObject House { get; set; }
        public IStructuredEstateObject Flat { get; set; }
        public IStructuredEstateObject Room { get; set; }
        public string PostalCode { get; set; }
        public string KladrCode { get; set; }
        public AddressLevel ObjectLevel { get; set; }
        
        public StructuredAddressImplementation(StructuredAddress source)
        {
            Region = source.region?.GetInterface();
            District = source.district?.GetInterface();
            CitySettlement = source.city_settlement?.GetInterface();
            City = source.city?.GetInterface();
            Settlement = source.settlement?.GetInterface();
            PlanningStructure = source.planning_structure?.GetInterface();
            Street = source.street?.GetInterface();
            // House must be assigned before the building check below, because that check writes
            // into House.Additional1.
            House = source.house?.GetInterface();
            // The building is only used when there is a house to attach it to and that house has
            // no additional1 of its own, so an explicit additional1 always wins. For example, a
            // house with additional1 number 3 and building number 7 keeps 3 and ignores 7; with
            // additional1 null, the house gets 7.
            if (source.house != null && source.building != null && source.house.additional1 == null)
            {
                House.Additional1 = source.building.GetInterface();
            }
            Flat = source.flat?.GetInterface();
            Room = source.room?.GetInterface();
            PostalCode = source.postal_code;
            KladrCode = source.kladr_code;
            ObjectLevel = source.object_level_id;
        }
    }

    class StructuredAddressObjectImplementation : IStructuredAddressObject
    {
        public string Name { get; set; }
        public string TypeName { get; set; }

        /// <summary>
        /// Copies both strings as they are, including nulls.
        /// </summary>
        public StructuredAddressObjectImplementation(StructuredAddress.AddressObject source)
        {
            Name = source.name;
            TypeName = source.type_name;
        }
    }

    class StructuredEstateObjectImplementation : IStructuredEstateObject
    {
        public string Number { get; set; }
        public string TypeName { get; set; }

        /// <summary>
        /// Copies number and type as they are; the house wrapper reuses this constructor for its
        /// own number and type.
        /// </summary>
        public StructuredEstateObjectImplementation(StructuredAddress.EstateObject source)
        {
            Number = source.number;
            TypeName = source.type_name;
        }
    }

    class StructuredHouseObjectImplementation : StructuredEstateObjectImplementation, IStructuredHouseObject
    {
        public IStructuredEstateObject Additional1 { get; set; }
        public IStructuredEstateObject Additional2 { get; set; }

        public StructuredHouseObjectImplementation(StructuredAddress.HouseObject source)
            : base(source)
        {
            // Each nested part becomes its own wrapper, and a null part stays null.
            Additional1 = source.additional1?.GetInterface();
            Additional2 = source.additional2?.GetInterface();
        }
    }
}
