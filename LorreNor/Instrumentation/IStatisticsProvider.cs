using System;

namespace LorreNor.Instrumentation
{

    /// <summary>
    /// Статистика.
    /// </summary>
    public interface IStatistics<out TCounters>
        where TCounters : StatisticsCounters
    {
        /// <summary>
        /// Объект со статистическими счетчиками.
        /// </summary>
        TCounters Counters { get; }

        /// <summary>
        /// Запрос на подготовку сообщения.
        /// </summary>
        void RequestWrite();
    }

    /// <summary>
    /// Представляет предоставляемого провайдера подсистемы сбора статистики приложений.
    /// </summary>
    /// <remarks>Для регистрации статистики необходимо воспользоваться методом 
    /// <see cref="RegisterStatistics{TCounters}(string, TimeSpan)"/>. 
    /// Данный метод регистрирует объект статистики и возвращает провайдер статистики.
    /// Обертка, созданная для провайдера, хранит в себе методы для работы со статистикой: методы сравнения, для определения
    /// новых и обновившихся данных и для создания сообщений, для мониторинга. В обертку так же включен объект 
    /// со статистическими счетчиками. Так как с обеих сторон данная обертка может подключиться объект статистики может использоваться 
    /// как несколькими потоками, так и в нескольких сущностях.
    /// </remarks>
    public interface IStatisticsProvider
    {

        /// <summary>
        /// Регистрация объекта статистики.
        /// </summary>
        /// <param name="name">Имя объекта.</param>
        /// <param name="writeInterval">Период записи показаний статистики.</param>
        /// <typeparam name="TCounters">Тип объекта статистики.</typeparam>
        /// <returns>Статистика.</returns>
        IStatistics<TCounters> RegisterStatistics<TCounters>(string name, TimeSpan writeInterval)
            where TCounters : StatisticsCounters, new();

        /// <summary>
        /// Регистрация объекта статистики.
        /// </summary>
        /// <param name="name">Имя объекта.</param>
        /// <param name="countersFactory">Фабрика создания счетчиков статистики.</param>
        /// <param name="writeInterval">Период записи показаний статистики.</param>
        /// <typeparam name="TCounters">Тип объекта статистики.</typeparam>
        /// <returns>Статистика.</returns>
        IStatistics<TCounters> RegisterStatistics<TCounters>(string name, Func<TCounters> countersFactory,
                                                             TimeSpan writeInterval)
            where TCounters : StatisticsCounters, new();
    }
}
