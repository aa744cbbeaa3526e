/*
 * Converts between a JSON-shaped filter DTO with snake_case properties and the IFilterObject
 * contract. GetInterface wraps a FilterObject in FilterObjectJsonImplementation, whose constructor
 * copies each field once. GetImplementation builds a new FilterObject from any IFilterObject. Both
 * directions copy the level collection into a new array, so changing one side's array does not
 * affect the other.
 */
namespace Ixrivo.Fias.Models
{
    using Ixrivo.Fias.Contract.Spas;
    using System.Linq;
    using System.Text.Json.Serialization;

    #region Класс DTO

    public class FilterObject
    {
        /// <summary>
        /// Null optional properties are left out of the written JSON.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string path { get; set; }
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public AddressLevel? address_level { get; set; }
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public AddressLevel[] address_levels { get; set; }
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string name_part { get; set; }
        /// <summary>
        /// This property has no ignore attribute, so it is always written, and it reads as the
        /// enum's default value when the input omits it.
        /// </summary>
        public AddressType address_type { get; set; }
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public bool? include_descendants { get; set; }
    }

    #endregion

    #region Класс расширения для DTO

    /// <summary> Класс расширения для DTO </summary>
    public static class FilterObjectJsonExtension
    {
        #region Методы расширения

        /// <summary> Метод расширения для получения интерфейса </summary>
        public static IFilterObject GetInterface(this FilterObject source) => new FilterObjectJsonImplementation(source);
        /// <summary>
        /// The null-conditional ToArray keeps a missing level list null instead of throwing, but a
        /// null source throws because its members are read directly.
        /// </summary>
        public static FilterObject GetImplementation(this IFilterObject source) => new FilterObject
        {
            address_level = source.AddressLevel,
            address_levels = source.AddressLevels?.ToArray(),
            address_type = source.AddressViewType,
            include_descendants = source.IncludeDescendants,
            name_part = source.NamePart,
            path = source.Path
        };
        #endregion

    }

    #endregion

    internal class FilterObjectJsonImplementation : IFilterObject
    {
        #region Реализация контракта

        public string Path { get; set; }
        public AddressLevel? AddressLevel { get; set; }
        public AddressLevel[] AddressLevels { get; set; }
        public string NamePart { get; set; }
        public AddressType AddressViewType { get; set; }
        public bool? IncludeDescendants { get; set; }

        #endregion

        #region Перегруженные конструкторы

        /// <summary>
        /// Fields are copied once, so later edits to the DTO are not seen through the interface. A
        /// null source throws NullReferenceException.
        /// </summary>
        public FilterObjectJsonImplementation(FilterObject source)
        {
            AddressLevel = source.address_level;
            AddressLevels = source.address_levels?.ToArray();
            AddressViewType = source.address_type;
            IncludeDescendants = source.include_descendants;
            NamePart = source.name_part;
            Path = source.path;
        }

        #endregion
    }
}
