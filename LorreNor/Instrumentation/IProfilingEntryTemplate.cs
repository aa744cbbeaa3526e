using System;

using System.Runtime.CompilerServices;

namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Определяет шаблон, по которому провайдер записи создает метод профилирования.
    /// </summary>
    /// <remarks>
    /// Шаблон определяет базовые параметры метода профилирования, общие для семейства методов. Он имеет тип обобщенного параметра для определения
    /// возможных специализаций метода профилирования. 
    /// </remarks>
    [Obsolete("Используйте LanneTra.Instrumentation.Profiling.CreateTemplate", true)]
    public interface IProfilingEntryTemplate
    {
        /// <summary>
        /// Возвращает наименование группы.
        /// </summary>
        /// <remarks>
        /// Применяется в методах профилирования для выделения и сбора методов профилирования, типом TProfilingEntry, в упорядоченный и
        /// возможный иерархический набор. Любой тип ILoggerEntry, может быть определен в любое количество групп.
        /// </remarks>
        string GroupName { get; }

        /// <summary>
        /// Возвращает наименование зоны действия
        /// </summary>
        /// <remarks>
        /// Применяется для совместного использования параметров конфигурации.
        /// </remarks>
        string ScopeName { get; }
    }

    /// <summary>
    /// Шаблон метода профилирования с определенными параметрами.
    /// </summary>
    /// <typeparam name="TProfilingOptions">Тип параметров из конфигурации используемый данным шаблоном.</typeparam>
    [Obsolete("Используйте LanneTra.Instrumentation.Profiling.CreateTemplate", true)]
    public interface IProfilingEntryTemplate<out TProfilingOptions> : IProfilingEntryTemplate
        where TProfilingOptions : ProfilingOptions, new()
    {
        /// <summary>
        /// Создает метод профилирования с использованием заданного шаблона.
        /// </summary>
        /// <typeparam name="TOptions">Расширенные параметры из конфигурации которые будут использоваться, если метод записи будет записан.</typeparam>
        /// <param name="level">Уровень метода профилирования.</param>
        /// <param name="name">Дополнительная идентификация. По умолчанию используется имя метода, из которого был вызван метод.</param>
        /// <returns>Новый метод профилирования.</returns>
        IProfilingEntry CreateEntry<TOptions>(ProfilingLevel level = ProfilingLevel.Undefined, [CallerMemberName] string name = null)
            where TOptions : ProfilingOptions, new();

        /// <summary>
        /// Создает метод профилирования с использованием заданного шаблона.
        /// </summary>
        /// <typeparam name="TOptions">Расширенные параметры из конфигурации которые будут использоваться, если метод записи будет записан.</typeparam>
        /// <param name="level">Уровень метода профилирования. 
        /// Аргумент должны указать именно те объекты, которые несут дополнительную информацию, связанную с созданными данными</param>
        /// <param name="name">Дополнительная идентификация. По умолчанию используется имя метода, из которого был вызван метод. 
        /// Присвоенный аргумент применяется в именнах дополнительных методах профилирования и позволяет с одним параметром конфигурации
        /// разграничить записи различных типов.</param>
        /// <returns>Новый метод профилирования.</returns>
        /// <remarks>
        /// Общий порядок работы связанного с формированием шаблона: 
        /// 1. вызывается фабрика провайдера, в результате вызова метода фабрики создается метод профилирования указанного уровня записи;
        /// 2. выполняется множество операций, в том числе и вложенные методы профилирования, требующие собрать данные для записи;
        /// 3. вызывается метод IDisposable.Dispose о необходимости публикации данных. В результате формируется сообщение, которое направляется
        ///    провайдеру для сбора статистики и/или записи в журнал.
        /// </remarks>
        IProfilingEntry CreateEntry<TOptions>(int level, [CallerMemberName] string name = null)
            where TOptions : ProfilingOptions, new();

        /// <summary>
        /// Создает метод профилирования с использованием заданного шаблона.
        /// </summary>
        /// <param name="level">Уровень метода профилирования.</param>
        /// <param name="name">Дополнительная идентификация. По умолчанию используется имя элемента вызываемого код.</param>
        /// <returns>Новый метод профилирования. </returns>
        IProfilingEntry CreateEntry(ProfilingLevel level = ProfilingLevel.Undefined, [CallerMemberName] string name = null);

        /// <summary>
        /// Создает метод профилирования с использованием заданного шаблона.
        /// </summary>
        /// <param name="level">Уровень метода профилирования.</param>
        /// <param name="name">Дополнительная идентификация. По умолчанию используется имя элемента вызываемого код.</param>
        /// <returns>Новый метод профилирования. </returns>
        /// <remarks>
        /// Для создания шаблона вызывается соответствующий вызов виртуальной машины инструментирования.
        /// В результате создается метод профилирования указанного уровня. После вызова метода Dispose данный 
        /// метод записывается в журнал или инструментарий мониторинга. Оба действия настраиваются соответствующими параметрами.
        /// </remarks>
        IProfilingEntry CreateEntry(int level, [CallerMemberName] string name = null);
    }
}
