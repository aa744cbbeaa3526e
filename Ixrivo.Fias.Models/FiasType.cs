/*
 * Maps address-type entries between the snake_case wire class and the IFiasType contract.
 * GetInterface copies a wire object into a new FiasTypeImplementation, which parses form_code into
 * an int. GetImplementation builds a new wire object and turns FormCode back into a string with
 * ToString. Only form_code can change on a round trip.
 */
using Ixrivo.Fias.Contract.Spas;
using System;

namespace Ixrivo.Fias.Models
{
    public class FiasType
    {
        public long id { get; set; }

        public AddressLevel address_level { get; set; }

        public string type_short_name { get; set; }

        public string type_name { get; set; }

        public string description { get; set; }

        public bool is_active { get; set; }

        public string form_code { get; set; }

        public DateTime? start_date { get; set; }

        public DateTime? end_date { get; set; }
    }

    /// <summary>
    /// Converts address-type entries from contract to wire form. GetInterface relies on
    /// FiasTypeImplementation.
    /// </summary>
    public static class FiasTypeJsonExtewnsion
    {
        /// <summary>
        /// Returns a copy, so later edits to the wire object do not reach the interface object, and
        /// a null source throws NullReferenceException.
        /// </summary>
        public static IFiasType GetInterface(this FiasType source)
        {
            return new FiasTypeImplementation(source);
        }

        /// <summary>
        /// A null source throws NullReferenceException. Nullable dates pass through unchanged, so a
        /// null end_date stays null.
        /// </summary>
        public static FiasType GetImplementation(this IFiasType source)
        {
            return new FiasType
            {
                id = source.Id,
                address_level = source.Level,
                type_short_name = source.ShortName,
                type_name = source.Name,
                description = source.Description,
                is_active = source.IsActive,
                form_code = source.FormCode.ToString(),
                start_date = source.StartDate,
                end_date = source.EndDate
            };
        }
    }

    /// <summary>
    /// Interface view of an address-type entry. form_code travels as a string on the wire and is
    /// read back as a number; an empty or non-numeric code gives 0.
    /// </summary>
    internal class FiasTypeImplementation : IFiasType
    {
        public long Id { get; set; }

        public AddressLevel Level { get; set; }

        public string ShortName { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool IsActive { get; set; }

        public int FormCode { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Fields are copied without validation. A null source throws NullReferenceException.
        /// </summary>
        public FiasTypeImplementation(FiasType source)
        {
            Id = source.id;
            Level = source.address_level;
            ShortName = source.type_short_name;
            Name = source.type_name;
            Description = source.description;
            IsActive = source.is_active;
            // TryParse with default integer rules accepts surrounding whitespace and a leading
            // sign. So " 07" gives 7, and writing it back gives "7", losing the leading zero.
            FormCode = int.TryParse(source.form_code, out var formCode) ? formCode : 0;
            StartDate = source.start_date;
            EndDate = source.end_date;
        }
    }
}
