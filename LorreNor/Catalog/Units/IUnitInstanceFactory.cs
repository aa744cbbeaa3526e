using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;

using LorreNor.Shared;
using LorreNor.Utils;

namespace LorreNor.Catalog.Units
{
    /// <summary> Описывает фабрику объектов, создаааемых из юнитов. </summary>
    public interface IUnitInstanceFactory
    {
        /// <summary>
        /// Создаёт "заготовку" для итакового объекта. Используется фабрикой по построению при обработке каталога юнитов встроенных ресурсов и людик
        /// </summary>
        /// <param name="creatableTypes">Список доступных объектов.</param>
        void PopulateCreatableTypes(IList<Type> creatableTypes);

        /// <summary> Пытается создать на базе фабрики объект указанного типа. </summary>
        /// <param name="typeToBuild"> Тип, поддержка инстанцирования которого, запрашивается. </param>
        /// <param name="environment"> Контекст фабрики для создания объекта. </param>
        /// <param name="arguments"> Параметры, используемые при создании объекта. </param>
        /// <param name="instance"> Создаваемый объект. </param>
        /// <param name="ex"> Возникшее при создании объекта исключение. </param>
        /// <returns> Возвращает <see langword="true"/> - в случае успешного создания объекта, или <see langword="false"/> - в случае ошибки. </returns>
        Boolean TryCreateInstance(
            Type typeToBuild,
            IUnitInstanceFactoryEnvironment environment, IServiceProvider serviceProvider,
            Object[] arguments,
            out Object instance,
            out Exception ex);
    }

    /// <summary>
    /// Описывает контекст, необходимый для создания объекта, на основании юнита.
    /// </summary>
    public interface IUnitInstanceFactoryEnvironment
    {
        /// <summary>
        /// Провайдер сервисов, указанный при создании фабрики.
        /// </summary>
        IServiceProvider DefaultServiceProvider { get; }

        /// <summary>
        /// Билдер, указанный при создании фабрики.
        /// </summary>
        IBuilderService DefaultBuilderService { get; }
        
        /// <summary>
        /// Имя юнита, по которому создается объект, является составной частью ключа каталога эмбэддед юнитов.
        /// </summary>
        String UnitName { get; }

        /// <summary>
        /// Полное имя типа юнита, по которому создается объект, является составной частью ключа каталога эмбэддед юнитов.
        /// </summary>
        String UnitTypeFullName { get; }

        /// <summary>
        /// Строковое имя типа юнита, по которому создается объект, является составной частью ключа каталога эмбэддед юнитов.
        /// </summary>
        String UnitTypeAssemblyQualifiedName { get; }

        /// <summary>
        /// Адрес на котором размещён юнит.
        /// </summary>
        CatalogAddress GetUnitAddress();

        /// <summary> Возвращает тип юнита, из которого создается объект. </summary>
        /// <returns> Тип объекта. </returns>
        Type CreateCorrespondingType(Boolean reflectionOnly);

        /// <summary> Создает объект на основании юнита по умолчанию. </summary>
        /// <param name="environment"> Контекст создания объекта. </param>
        /// <param name="arguments"> Аргументы конструктора создаваемого объекта. </param>
        /// <returns> Созданный объект. </returns>
        Object CreateInstanceDefault(IServiceProvider environment, Object[] arguments);

        /// <summary>
        /// Возвращает список всех возможных на уровне юнита свойств, которые можно использовать для идентификации и фильтрации юнита.
        /// </summary>
        /// <returns> Список свойств юнита. </returns>
        IList<UnitProperty> GetUnitProperties();
    }
}
