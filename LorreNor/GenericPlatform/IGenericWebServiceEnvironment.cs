using CorLib.GenericWebServices;

#nullable enable

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Окружение Generic Web-service библиотеки.
    /// </summary>
    public interface IGenericWebServiceEnvironment
    {
        /// <summary>
        /// Сформировать токен, учитывающий специфику приложения.
        /// </summary>
        /// <returns>Сформированный токен.</returns>
        AbstractToken GetServiceToken();

        /// <summary>
        /// Сформировать сложный токен на основе первичного и вторичных токенов.
        /// </summary>
        /// <param name="primaryToken">Первичный токен.</param>
        /// <param name="advancedTokens">Дополнительные токены.</param>
        /// <returns>Сформированный сложный токен.</returns>
        AbstractToken Compose(AbstractToken primaryToken, params AbstractToken[] advancedTokens);

        /// <summary>
        /// Попытаться декомпозировать сложный токен на первичный и вторичные токены.
        /// </summary>
        /// <param name="compositeToken">Сложный токен.</param>
        /// <param name="tokens">Получаемые токены.</param>
        /// <param name="exception">Ошибка при десериализации.</param>
        /// <returns><see langword="true"/>, если сложный токен успешно декомпозирован на первичный и вторичные токены; в противном случае — <see langword="false"/>.</returns>
        bool TryDecompose(AbstractToken compositeToken, out AbstractToken[]? tokens, out System.Exception? exception);
        
        /// <summary>
        /// Преобразовать токен в текстовую форму.
        /// </summary>
        /// <param name="token">Токен.</param>
        /// <returns>Токен в текстовой форме.</returns>
        string ConvertToString(AbstractToken token);

        /// <summary>
        /// Попытаться создать токен из текстового выражения.
        /// </summary>
        /// <param name="tokenString">Текстовое выражение.</param>
        /// <param name="token">Создаваемый токен.</param>
        /// <returns><see langword="true"/>, если текстовое выражение удалось разобрать и создать токен; в противном случае — <see langword="false"/>.</returns>
        bool TryParse(string? tokenString, out AbstractToken? token);

        /// <summary>
        /// Попытаться создать токен из текстового выражения.
        /// </summary>
        /// <typeparam name="TToken">Тип токена.</typeparam>
        /// <param name="tokenString">Текстовое выражение.</param>
        /// <param name="token">Создаваемый токен.</param>
        /// <returns><see langword="true"/>, если текстовое выражение удалось разобрать и создать токен; в противном случае — <see langword="false"/>.</returns>
        bool TryGetToken<TToken>(string? tokenString, out TToken? token) where TToken : AbstractToken;
    }
}
