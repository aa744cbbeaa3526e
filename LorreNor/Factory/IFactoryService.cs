using System;
using System.Collections.Generic;

#nullable enable 

namespace LorreNor.Factory
{
    /// <summary>Контракт сервиса использования фабрик</summary>
    public interface IFactoryService
    {
        /// <summary>Перечисляет фабрики, производящие указанный тип</summary>
        IEnumerable<TypeFactory> LookUpFactories(Type contractType);
    }
}
