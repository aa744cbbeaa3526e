using System;
using System.Collections.Generic;
using LorreNor.Instrumentation;

#nullable enable 

namespace LorreNor.ExceptionHandling
{
    /// <summary> Этот класс описывает контекст выполнения политики обработки исключений </summary>
    public interface IExceptionHandlingContext
    {
        /// <summary> Этот метод осуществляет валидацию результата выполнения политики обработки исключения </summary>
        bool ValidateResult<TResult>() where TResult : IExceptionHandlingResult;

        /// <summary> Этот метод осуществляет валидацию результата выполнения политики обработки исключения </summary>
        /// <param name="condition">Предикат для валидации результата</param>
        bool ValidateResult<TResult> (Func<TResult, bool> condition) where TResult : IExceptionHandlingResult;

        /// <summary> Этот метод регистрирует результат выполнения обработчика. </summary>
        bool TryRegisterResult (IExceptionHandlingResult result);

        /// <summary> Этот метод возвращает результат выполнения обработчика. </summary>
        bool TryGetResult   (
                                Type                        resultType, 
                                out IExceptionHandlingResult result
                            );

        /// <summary>Это свойство описывает историю обработки исключений.</summary>
        IExceptionHandlingHistory History { get; }

        /// <summary>Тестирует наличие результата указанного типа в текущем контексте обработки исключений.</summary>
        bool Contains<TResult>();

        /// <summary>Получает запрошенный результат из текущего контекста обработки исключений.</summary>
        bool TryGetResult<TResult>  (out TResult result) where TResult : IExceptionHandlingResult;

        /// <summary>Это свойство предоставляет информацию о событии, вызвавшем возникновение исключения.</summary>
        string? EventName { get; set; }

        /// <summary>Это свойство предоставляет информацию о сообщении понятном пользователю.</summary>
        string? UserFriendlyMessage { get; set; }

        /// <summary>Возвращает или присваивает экземпляр класса Exception, который используется как “обёртка” для корневого исключения.</summary>
        Exception? WrapExceptionInstance { get; set; }

        /// <summary>Это свойство описывает контейнер сервисов который был доступен при возникновении исключения.</summary>
        IServiceProvider? ServiceProvider { get; }

        /// <summary>Это свойство описывает исключение, обработка которого выполняется в данный момент. </summary>
        Exception? ExceptionInstance { get; }

        /// <summary>Это свойство описывает отметку времени контекста обработки исключения.</summary>
        DateTime TimeStamp { get; }

        /// <summary>Это свойство предоставляет информацию о произошедшем прерывании действий в случае возникновения исключения.</summary>
        bool IsAborted { get; }

        /// <summary>Это свойство предоставляет информацию об обработке исключения.</summary>
        bool IsHandled { get; }

        /// <summary>Это свойство предоставляет информацию об обёртывании исключения.</summary>
        bool IsWrapped { get; }

        /// <summary>Это свойство предоставляет информацию о профилировании.</summary>
        IProfilingEntry? ProfilingEntry { get; }

        /// <summary> Этот метод помечает исключение как обработанное. </summary>
        bool MarkHandled ( );

        /// <summary>Этот метод помечает процесс обработки данного результата как прерванный.</summary>
        void MarkAborted ( Exception? inducedException = null );

        /// <summary>Это свойство описывает результат обработки данного исключения каждым из обработчиков</summary>
        ICollection<IExceptionHandlingResult> Results { get; }
    }
}
