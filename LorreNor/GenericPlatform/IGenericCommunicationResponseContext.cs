using System;

#nullable enable

namespace LorreNor.GenericPlatform
{
    /// <summary>Контекст коммуникационного ответа.</summary>
    public interface IGenericCommunicationResponseContext
    {
        /// <summary>Заголовки ответа.</summary>
        IGenericCommunicationHeaders Headers { get; }

        /// <summary>Длина ответа в байтах.</summary>
        Int64 ContentLength { get; set; }

        /// <summary>Тип контента.</summary>
        String ContentType { get; set; }

        /// <summary>Крайняя модификация состояния ответа.</summary>
        DateTime LastModified { get; set; }

        /// <summary>Определяется положение ответа.</summary>
        String Location { get; set; }

        /// <summary>Код состояния ответа.</summary>
        Int32 StatusCode { get; set; }
    }
}
