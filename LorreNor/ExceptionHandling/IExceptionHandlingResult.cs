#nullable enable 

namespace LorreNor.ExceptionHandling
{
    /// <summary> Этот интерфейс описывает результат обработки исключения, который формируется каждым из обработчиков, участвовавших в обработке данного исключения.  </summary>
    public interface IExceptionHandlingResult
    {
        /// <summary> Этот метод применяется к результату обработки для вычитывания и интерпретации конфигурационных файлов. </summary>
        void ApplyConfig(string xmlElement);

        /// <summary> Это свойство сигнализирует об обработке внутреннего или корневого исключения текущим обработчиком. </summary>
        bool IsRegistered { get; }

        /// <summary> Это свойство сигнализирует об обработке внутреннего или корневого исключения текущим обработчиком. </summary>
        bool IsHandled { get; set; }
            
        /// <summary> Это свойство предназначено для указания специального сообщения об ошибке, которое необходимо показать пользователю. </summary>
        string? UserMessage { get; set; }            
    }
}
