namespace LorreNor.Shared.Json
{
    /// <summary>
    /// The platform's JSON serializer: Newtonsoft.Json's serializer under the platform namespace
    /// (the navigator saves and loads its stored conditions with it).
    /// </summary>
    public class JsonSerializer : Newtonsoft.Json.JsonSerializer
    {
    }
}
