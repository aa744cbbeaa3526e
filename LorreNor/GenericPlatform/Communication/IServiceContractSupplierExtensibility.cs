using System;
using System.Reflection;

namespace LorreNor.GenericPlatform.Communication
{
    /// <summary>Расширение поставщика контрактов сервисов.</summary>
    internal interface IServiceContractSupplierExtensibility
    {
        /// <summary>Проверяет возможность приведения объекта к типу контракта.</summary>
        /// <param name="contractType">Тип контракта.</param>
        /// <param name="fromType">Исходный тип.</param>
        /// <param name="o">Объект.</param>
        bool CanCastTo(Type contractType, Type fromType, object o);

        /// <summary>Пытается получить расширенный экземпляр для вызова метода контракта.</summary>
        /// <param name="contractType">Тип контракта.</param>
        /// <param name="methodInfo">Вызываемый метод.</param>
        /// <param name="instance">Исходный экземпляр.</param>
        /// <param name="extendedInstance">Расширенный экземпляр.</param>
        bool TryGetInstance(Type contractType, MethodInfo methodInfo, object instance, out object extendedInstance);
    }
}
