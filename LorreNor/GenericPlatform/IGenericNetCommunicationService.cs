#nullable enable

namespace LorreNor.GenericPlatform
{
    /// <summary>Сервис обмена данными в сети.</summary>
    public interface IGenericNetCommunicationService
    {
        /// <summary>Создаёт приемник сообщений от службы с указанными именем и версией.</summary>
        TServiceContract Get<TServiceContract>(string? name = null, string? version = null, string? domain = null);
    }
}
