using System;

#nullable enable

namespace LorreNor.GenericPlatform
{
    /// <summary>Контекст коммуникационного запроса.</summary>
    public interface IGenericCommunicationRequestContext
    {
        /// <summary>Заголовки коммуникационного запроса.</summary>
        IGenericCommunicationHeaders Headers { get; }

        /// <summary>Длина запроса в байтах.</summary>
        Int64 ContentLength { get; }

        /// <summary>Тип запроса.</summary>
        String ContentType { get; }
    }
}
