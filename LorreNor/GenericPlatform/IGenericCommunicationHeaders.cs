using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

#nullable enable

namespace LorreNor.GenericPlatform
{
    /// <summary>Интерфейс доступа к заголовкам коммуникационнного запроса.</summary>
    public interface IGenericCommunicationHeaders : IDictionary<String, String>
    {
        /// <summary>Ключи в коллекции.</summary>
        IReadOnlyCollection<String> AllKeys { get; }

        /// <summary>Возвращает попытку обращения к заголовку по указанному ключу.</summary>
        /// <param name="key">Ключ.</param>
        /// <param name="headerKey">Заголовок.</param>
        /// <param name="headerValue">Значение.</param>
        /// <param name="stringComparison">Параметры сравнения</param>
        Boolean TryGetHeader(String key, out String? headerKey, out String? headerValue, StringComparison stringComparison = StringComparison.OrdinalIgnoreCase);

        /// <summary>Заголовки.</summary>
        /// <param name="key">Ключ.</param>
        /// <param name="headerKey">Заголовок.</param>
        /// <param name="stringComparison">Параметры сравнения</param>
        String? GetHeader(String key, out String? headerKey, StringComparison stringComparison = StringComparison.OrdinalIgnoreCase);
    }
}
