/*
 * Holds the shared base of every address record and dispatches on its object_type string in three
 * places: interface conversion, model conversion and JSON. The custom converter reads all known
 * properties into local variables before it knows the record type. At EndObject it picks the
 * concrete class from "object_type", then fills only the fields that class has. When writing, it
 * resolves the concrete type from the same string and serializes the value as that type. The seven
 * type strings, from "region" to "car_place", must agree across all three switches and the
 * subclasses' object_type overrides.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Ixrivo.Fias.Contract;
using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Models
{
    /// <summary>
    /// Attaching the converter here makes every AddressPart-typed value, including list elements,
    /// go through the type-string dispatch below.
    /// </summary>
    [JsonConverter(typeof(AddressPartJsonConverter))]
    public class AddressPart
    {
        public long object_id { get; set; }

        public AddressLevel object_level_id { get; set; }

        public Guid object_guid { get; set; }

        public string full_name { get; set; }

        public string full_name_short { get; set; }

        /// <summary>
        /// Each subclass overrides this key. The base value "address_part" and EstateObject's
        /// "estate_object" appear in none of the switches, so converting either one throws
        /// JsonException.
        /// </summary>
        public virtual string object_type => "address_part";
    }

    public static class AddressPartExtension
    {

        /// <summary>
        /// The cast is chosen by the string, not by the runtime type. A Region reports "region", is
        /// cast to Region and wrapped as IRegion.
        /// </summary>
        public static IAddressPart GetInterface(this AddressPart source)
        {
            return source.object_type switch
            {
                "region" => ((Region)source).GetInterface(),
                "address_object" => ((AddressObject)source).GetInterface(),
                "stead" => ((Stead)source).GetInterface(),
                "house" => ((House)source).GetInterface(),
                "apartment" => ((Apartment)source).GetInterface(),
                "room" => ((Room)source).GetInterface(),
                "car_place" => ((CarPlace)source).GetInterface(),
                _ => throw new JsonException("Не известный тип записи !"),
            };
        }

        public static AddressPart GetImplementation(this IAddressPart source)
        {
            // This is the reverse of GetInterface. ObjectType on the interface picks the concrete
            // model, which is then filled through that type's CopyFrom.
            return source.ObjectType switch
            {
                "region" => ((IRegion)source).GetImplementation(),
                "address_object" => ((IAddressObject)source).GetImplementation(),
                "stead" => ((IStead)source).GetImplementation(),
                "house" => ((IHouse)source).GetImplementation(),
                "apartment" => ((IApartment)source).GetImplementation(),
                "room" => ((IRoom)source).GetImplementation(),
                "car_place" => ((ICarPlace)source).GetImplementation(),
                _ => throw new JsonException("Не известный тип записи !"),
            };
        }

        /// <summary>
        /// Only the five shared fields are copied. The subclass CopyFrom methods call this first
        /// and then add their own fields.
        /// </summary>
        public static AddressPart CopyFrom(this AddressPart destination, IAddressPart source)
        {
            destination.object_id = source.ObjectId;
            destination.object_level_id = source.ObjectLevel;
            destination.object_guid = source.ObjectGuid;

            destination.full_name = source.FullName;
            destination.full_name_short = source.FullNameShort;
            return destination;
        }
    }

    public class AddressPartJsonConverter : JsonConverter<AddressPart>
    {
        /// <summary>
        /// Read with a JSON object, for example
        /// {"object_type":"house","number":"5","full_name":"x"}. This returns a House with number
        /// "5", full_name "x", and the six add_* fields set to empty strings.
        /// </summary>
        public override AddressPart Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // This guards against the converter being applied to a declared type other than
            // AddressPart itself.
            if (typeToConvert != typeof(AddressPart))
                throw new JsonException("Не верный тип конвертера !");

            if (reader.TokenType != JsonTokenType.StartObject)
                throw new JsonException("Expected StartObject token");

            // If the input has no "object_type" property, this empty default later falls to the
            // throwing branch of the type switch.
            var object_type = string.Empty;
            // The nullable locals tell "absent" apart from a real zero or empty Guid. Only the
            // values that were present overwrite the new object's defaults.
            long? _object_id = null;
            AddressLevel? _object_level_id = null;
            Guid? _object_guid = null;
            int? _region_code = null;
            string _full_name = null, _full_name_short = null;

            string _name = null, _type_name = null, _type_short_name = null;
            // This is a plain int, so a missing "type_form_code" still writes 0 into an
            // AddressObject or Region.
            int _type_form_code = 0;

            string _number = null;
            string _add_number1 = null, _add_type1_name = null, _add_type1_short_name = null;
            string _add_number2 = null, _add_type2_name = null, _add_type2_short_name = null;

            // This becomes true only when EndObject is reached, so input that ends early is
            // rejected after the loop.
            bool completed = false;

            while (reader.Read())
            {
                if (reader.TokenType == JsonTokenType.EndObject)
                {
                    completed = true;
                    break;
                }

                if (reader.TokenType != JsonTokenType.PropertyName)
                    throw new JsonException("Expected PropertyName token");

                var propertyName = reader.GetString();

                // This advances from the property name to its value token, and the Get* call below
                // then reads that value. A value of the wrong kind, such as a string for
                // "object_id", makes the reader throw.
                reader.Read();

                switch (propertyName)
                {
                    case "object_id":
                        _object_id = reader.GetInt64();
                        break;

                    case "object_level_id":
                        // The raw integer is cast to the enum without a range check, so numbers
                        // outside AddressLevel's defined values are kept as they are.
                        _object_level_id = (AddressLevel)reader.GetInt32();
                        break;

                    case "object_guid":
                        _object_guid = reader.GetGuid();
                        break;

                    case "object_type":
                        // A JSON null becomes an empty string, which then fails the type switch
                        // below.
                        object_type = reader.GetString() ?? string.Empty;
                        break;

                    case "region_code":
                        _region_code = reader.GetInt32();
                        break;

                    case "name":
                        _name = reader.GetString();
                        break;

                    case "type_name":
                        _type_name = reader.GetString();
                        break;

                    case "type_short_name":
                        _type_short_name = reader.GetString();
                        break;

                    case "type_form_code":
                        _type_form_code = reader.GetInt32();
                        break;

                    case "number":
                        _number = reader.GetString();
                        break;

                    case "add_number1":
                        _add_number1 = reader.GetString();
                        break;

                    case "add_type1_name":
                        _add_type1_name = reader.GetString();
                        break;

                    case "add_type1_short_name":
                        _add_type1_short_name = reader.GetString();
                        break;

                    case "add_number2":
                        _add_number2 = reader.GetString();
                        break;

                    case "add_type2_name":
                        _add_type2_name = reader.GetString();
                        break;

                    case "add_type2_short_name":
                        _add_type2_short_name = reader.GetString();
                        break;

                    case "full_name":
                        _full_name = reader.GetString();
                        break;

                    case "full_name_short":
                        _full_name_short = reader.GetString();
                        break;
                }
            }
            if (!completed)
                throw new JsonException("Expected EndObject token");

            // The concrete type is chosen only after the whole object has been read, so
            // "object_type" may appear in any position among the properties.
            AddressPart _object = object_type switch
            {
                "region" => new Region(),
                "address_object" => new AddressObject(),
                "stead" => new Stead(),
                "house" => new House(),
                "apartment" => new Apartment(),
                "room" => new Room(),
                "car_place" => new CarPlace(),
                _ => throw new JsonException("Не известный тип записи !"),
            };

            #region Заполнение свойств

            // The values that were present overwrite the new object's defaults. Values that were
            // absent leave the defaults: 0, the default AddressLevel or Guid.Empty.
            if (_object_id.HasValue) _object.object_id = _object_id.Value;
            if (_object_level_id.HasValue) _object.object_level_id = _object_level_id.Value;
            if (_object_guid.HasValue) _object.object_guid = _object_guid.Value;

            // "region_code" is applied only when the record turned out to be a Region. For any
            // other type it is read and then dropped.
            if (_region_code.HasValue)
                if (_object is Region _region)
                    _region.region_code = _region_code.Value;

            // Empty strings are treated like missing ones, so full_name stays null rather than "".
            if (!string.IsNullOrEmpty(_full_name)) _object.full_name = _full_name;
            if (!string.IsNullOrEmpty(_full_name_short)) _object.full_name_short = _full_name_short;
            
            // Объект потомок AddressObject
            if (_object.GetType().IsSubclassOf(typeof(AddressObject)) || _object is AddressObject)
            {
                // This branch covers both AddressObject and Region. The "type_name" and
                // "type_short_name" values are shared with the EstateObject branch below, and a
                // record matches only one of the two branches.
                AddressObject _ao = (AddressObject)_object;

                if (!string.IsNullOrEmpty(_name)) _ao.name = _name;
                if (!string.IsNullOrEmpty(_type_name)) _ao.type_name = _type_name;
                if (!string.IsNullOrEmpty(_type_short_name)) _ao.type_short_name = _type_short_name;
                _ao.type_form_code = _type_form_code;
            }

            // This branch covers Stead, House, Apartment, Room and CarPlace, all of which derive
            // from EstateObject.
            if (_object is EstateObject _eo)
            {
                if (!string.IsNullOrEmpty(_number)) _eo.number = _number;
                if (!string.IsNullOrEmpty(_type_name)) _eo.type_name = _type_name;
                if (!string.IsNullOrEmpty(_type_short_name)) _eo.type_short_name = _type_short_name;
            }

            // Unlike the other string fields, the add_* fields are always assigned: each missing
            // value becomes an empty string instead of staying null.
            if (_object is House)
            {
                var _house = (House)_object;
                _house.add_number1 = _add_number1 ?? string.Empty;
                _house.add_number2 = _add_number2 ?? string.Empty;
                _house.add_type1_name = _add_type1_name ?? string.Empty;
                _house.add_type2_name = _add_type2_name ?? string.Empty;
                _house.add_type1_short_name = _add_type1_short_name ?? string.Empty;
                _house.add_type2_short_name = _add_type2_short_name ?? string.Empty;
            }
            #endregion

            return _object;
        }

        public override void Write(Utf8JsonWriter writer, AddressPart value, JsonSerializerOptions options)
        {
            // A null value is written as an empty JSON object, not as JSON null.
            var json = "{}";

            if (value != null)
            {
                // Определяем тип сериализрованного объекта
                Type _type = (value.object_type) switch
                {
                    "region" => typeof(Region),
                    "address_object" => typeof(AddressObject),
                    "stead" => typeof(Stead),
                    "house" => typeof(House),
                    "apartment" => typeof(Apartment),
                    "room" => typeof(Room),
                    "car_place" => typeof(CarPlace),
                    _ => throw new JsonException($"Не известный тип записи [{value.object_type}] для [{value.full_name}]"),
                };

                // Сериализируем объект как его конкретный тип
                json = JsonSerializer.Serialize(value, _type, options);
            }
            // Passing skipInputValidation false makes the writer check that the pre-serialized
            // text is valid JSON before it inserts it.
            writer.WriteRawValue(json, skipInputValidation: false);
        }

    }


}
