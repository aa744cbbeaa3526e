using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Сервис создания контроллера контента
    /// </summary>
    /// <remarks>
    /// Нужен для того, чтобы:
    /// 1. явно показать, что он существует
    /// 2. перечислить методы необходимые для реализации (contract).
    /// </remarks>
    internal interface IControlUiUnitService
    {
        /// <summary>
        /// Получение метаданных контрола
        /// </summary>
        /// <returns>Перечисление, с возможностью выбрать необходимый</returns>
        IReadOnlyCollection<IGenericControlMetadata> GetControlMetadatas();

        /// <summary>
        /// Получение метаданных контроллера
        /// </summary>
        /// <returns>Метаданные контроллера</returns>
        IReadOnlyCollection<IGenericContentControllerMetadata> GetControllerMetadatas();

        /// <summary>
        /// Метод получения контекста контроллера
        /// </summary>
        /// <param name="metadata">Метаданные запрашиваемого контроллера</param>
        /// <param name="controlContext">Контекст контролера</param>
        /// <param name="exception">Поле с возникшим исключением во время попытки</param>
        /// <returns>Возвращает результат попытки сформировать контекст контрола. Если в параметре controllerContext возвращается null, то считается, что произошла ошибка, иначе ошибки не было и возвращается контекст контроллера</returns>
        bool TryCreateControlContext(IGenericControlMetadata metadata, out GenericControlContext controlContext, out Exception exception);

        /// <summary>
        /// Метод получения контекста контроллера
        /// </summary>
        /// <param name="metadata">Метаданные запрашиваемого контроллера</param>
        /// <param name="controlContext">Контекст контролера</param>
        /// <param name="exception">Поле с возникшим исключением во время попытки</param>
        /// <returns>Возвращает результат попытки сформировать контекст контрола. Если в параметре controllerContext возвращается null, то считается, что произошла ошибка, иначе ошибки не было и возвращается контекст контроллера</returns>
        bool TryCreateControllerContext(IGenericContentControllerMetadata metadata, out GenericContentControllerContext controlContext, out Exception exception);
        /// <summary>
        /// Создает хранитель контрола, конструктор контроллера, инициализация контроллера и инициализация самого хранителя
        /// </summary>
        /// <param name="controlContext"></param>
        /// <returns></returns>
        GenericControllerGuardian CreateControllerGuardian(IGenericContentControl ownerControl, GenericContentOwnerContext ownerContext, GenericContentControllerContext controllerContext);
        /// <summary>
        /// Создает хранитель контрола, конструктор контроллера, инициализация контроллера и инициализация самого хранителя
        /// </summary>
        /// <param name="controlContext"></param>
        /// <returns></returns>
        GenericControlGuardian CreateControlGuardian(GenericControlContext controlContext);
        /// <summary>
        /// Удаление хранителя контрола
        /// </summary>
        /// <param name="lifetimeContainer"></param>
        void DisposeController(GenericControllerGuardian lifetimeContainer);
        /// <summary>
        /// Удаление хранителя контрола
        /// </summary>
        /// <param name="lifetimeContainer"></param>
        void DisposeControl(GenericControlGuardian lifetimeContainer);
    }
}
