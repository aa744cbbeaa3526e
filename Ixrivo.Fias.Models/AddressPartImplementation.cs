/*
 * Holds the shared interface view of an address record and the copying of its five common fields.
 * Each subclass implementation chains to one of the two constructors here. The model constructor
 * turns null names into empty strings, while the interface constructor copies values as they are.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Ixrivo.Fias.Contract;
using Ixrivo.Fias.Contract.Spas;
using System.Runtime.CompilerServices;

namespace Ixrivo.Fias.Models
{
    internal class AddressPartImplementation : IAddressPart
    {
        public long ObjectId { get; set; }

        public AddressLevel ObjectLevel { get; set; }

        public Guid ObjectGuid { get ; set ; }

        public string FullName { get; set; }

        public string FullNameShort { get; set; }

        /// <summary>
        /// Subclasses override this, and the AddressPart.GetImplementation switch reads it to
        /// choose the model type.
        /// </summary>
        public virtual string ObjectType => "address_part";

        public AddressPartImplementation(AddressPart source)
        {
            this.ObjectId = source.object_id;
            this.ObjectLevel = source.object_level_id;
            this.ObjectGuid = source.object_guid;
            // Null-to-empty applies only when building from the mutable model.
            this.FullName = source.full_name ?? string.Empty;
            this.FullNameShort = source.full_name_short ?? string.Empty;
        }

        public AddressPartImplementation(IAddressPart source)
        {
            this.ObjectId = source.ObjectId;
            this.ObjectLevel = source.ObjectLevel;
            this.ObjectGuid = source.ObjectGuid;
            this.FullName = source.FullName;
            this.FullNameShort = source.FullNameShort;
        }

        public virtual object Clone()
        {
            // Subclasses override Clone so the copy keeps their concrete type and extra fields.
            return new AddressPartImplementation(this);
        }
    }


}
