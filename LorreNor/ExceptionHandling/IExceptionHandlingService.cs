using System;
using LorreNor.Instrumentation;

#nullable enable 

namespace LorreNor.ExceptionHandling
{
    /// <summary> Этот класс описывает объект обеспечивающий обработку исключений с возможностью хранения состояния </summary>
    public interface IExceptionHandlingService
    {
        /// <summary> Этот метод создает объект истории событий. </summary>
        IExceptionHandlingHistory CreateHandlingHistory();

        /// <summary> Этот метод создает контекст выполнения политики обработки исключений. </summary>
        IExceptionHandlingContext CreateHandlingContext (
                                                            Exception               exceptionToHandle, 
                                                            IServiceProvider        serviceProvider,
                                                            IExceptionHandlingHistory    history, 
                                                            string                  eventName
                                                        );

        /// <summary> Этот метод создает контекст выполнения политики обработки исключений. </summary>
        IExceptionHandlingContext CreateHandlingContext ( 
                                                            Exception               exceptionToHandle,
                                                            IServiceProvider        serviceProvider,
                                                            IExceptionHandlingHistory    history,
                                                            string                  eventName,
                                                            IProfilingEntry?        profilingEntry
                                                        );

        /// <summary> Этот метод обрабатывает указанное исключение в контексте политик обработки исключений, которые предоставлены в качестве параметра </summary>
        void HandleException    (
                                    IExceptionHandlingContext    context,
                                    string                  policyNames
                                );
    }
}
