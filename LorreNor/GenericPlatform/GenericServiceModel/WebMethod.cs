/*
 * Collects HTTP method name constants and two enums that select a serialization format and a data
 * processor for web operations.
 */
namespace LorreNor.GenericPlatform.GenericServiceModel
{
    /// <summary>
    /// HTTP-методы.
    /// </summary>
    public static class WebMethod
    {
        public const string POST = "POST";
        public const string GET = "GET";
        public const string PUT = "PUT";
        public const string PATCH = "PATCH";
        public const string DELETE = "DELETE";
    }

    /// <summary>
    /// Формат сериализации.
    /// </summary>
    public enum SerializationFormatType
    {
        /// <summary>
        /// Obsolete holds 0, the value of an unset SerializationFormatType field, so an
        /// uninitialized value reads as Obsolete and not Json; likewise Raw is the default of
        /// WebOperationProcessor.
        /// </summary>
        Obsolete = 0,
        Json = 1,
    }

    /// <summary>
    /// Обработчик данных операции.
    /// </summary>
    public enum WebOperationProcessor
    {
        Raw = 0,
        Json = 1,
        Bson = 2,
        Xml = 3,
    }
}
