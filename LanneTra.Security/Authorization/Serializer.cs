/*
 * Wraps System.Text.Json with one shared options object, turning values into UTF-8 JSON request
 * content or stream output and reading JSON back from response streams.
 */
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace LanneTra.Security.Authorization
{
    /// <summary>
    /// JSON для HTTP-клиентов авторизации: имена свойств как в типах, чтение без учёта регистра.
    /// </summary>
    internal static class Serializer
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
        };

        /// <summary>
        /// Serializes by runtime type, so properties of derived types are written; a null value
        /// becomes the JSON literal null.
        /// </summary>
        public static HttpContent SerializeToHttpContent(object value) =>
            new StringContent(JsonSerializer.Serialize(value, value?.GetType() ?? typeof(object), Options), Encoding.UTF8, "application/json");

        public static void Serialize(Stream stream, object value)
        {
            using (var writer = new Utf8JsonWriter(stream))
                JsonSerializer.Serialize(writer, value, value?.GetType() ?? typeof(object), Options);
        }

        public static T Deserialize<T>(Stream stream)
        {
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                var text = reader.ReadToEnd();
                // An empty body yields default(T), null for reference types, instead of a JSON
                // exception; DeserializeAsync has no such check.
                return text.Length == 0 ? default : JsonSerializer.Deserialize<T>(text, Options);
            }
        }

        public static async Task<T> DeserializeAsync<T>(Stream stream) =>
            await JsonSerializer.DeserializeAsync<T>(stream, Options);
    }
}
