using System;
using System.Runtime.Serialization;

namespace LorreNor.DocumentFlow {
  /// <summary>
  /// Ошибка параллельной работы со счётчиком довуборта при максимальном значении.
  /// </summary>
  [Serializable]
  public class DocumentFlowRegNumCounterMaxValueException : DocumentFlowRegNumCounterException {
    /// <summary>
    /// Default New.
    /// </summary>
    public DocumentFlowRegNumCounterMaxValueException()
      : base("Ошибка параллельной работы со счётчиком рег.номеров документов") {
    }

    /// <summary>
    /// New с параметрами.
    /// </summary>
    /// <param name="message">Сообщение.</param>
    public DocumentFlowRegNumCounterMaxValueException(String message)
      : base(String.Format("{0}. {1}", "Ошибка параллельной работы со счётчиком рег.номеров документов", message)) {
    }

    /// <summary>
    /// New с параметрами.
    /// </summary>
    /// <param name="message">Сообщение.</param>
    /// <param name="innerException">Вложенное исключение.</param>
    public DocumentFlowRegNumCounterMaxValueException(String message, Exception innerException)
      : base(String.Format("{0}. {1}", "Ошибка параллельной работы со счётчиком рег.номеров документов", message), innerException) {
    }

    /// <summary>
    /// New для сериализации.
    /// </summary>
    /// <param name="info">Данные для сериализации или десериализации.</param>
    /// <param name="context">Контекст для сериализации.</param>
    protected DocumentFlowRegNumCounterMaxValueException(SerializationInfo info, StreamingContext context)
      : base(info, context) {
    }
  }
}
