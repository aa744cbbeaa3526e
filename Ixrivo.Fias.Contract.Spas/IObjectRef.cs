using System;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Ссылка на адресную запись
    /// </summary>
    public interface IObjectRef : ICloneable
    {
        /// <summary>
        /// Id адресного объекта
        /// </summary>
        long ObjectId { get; set; }

        /// <summary>
        /// Глобальный уникальный идентификатор адресного объекта
        /// </summary>
        Guid ObjectGuid { get; set; }
    }
}
