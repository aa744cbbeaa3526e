using System;

#nullable enable 

namespace LorreNor.ExceptionHandling
{
    /// <summary> Этот интерфейс описывает политику обработки исключений от имени родительского объекта обеспечения обработки. </summary>
    public interface IExceptionPolicy
    {
        /// <summary> Этот метод обрабатывает указанное исключение. </summary>
        bool HandleException (Exception exceptionToHandle);

        /// <summary> Этот метод обрабатывает указанное исключение в указанном контексте по имени политики. </summary>
        bool HandleException (Exception exceptionToHandle, string policyName);

        /// <summary> Этот метод обрабатывает указанное исключение в указанном контексте по имени политики. </summary>
        bool HandleException (Exception exceptionToHandle, string policyName, out Exception? exceptionToThrow);
    }
}
