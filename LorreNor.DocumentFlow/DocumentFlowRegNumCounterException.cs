using System;
using System.Runtime.Serialization;

namespace LorreNor.DocumentFlow {
  /// <summary>
  /// Ошибка работы со счётчиком рег.номеров документов.
  /// </summary>
  [Serializable]
  public class DocumentFlowRegNumCounterException : DocumentFlowException {
    /// <summary>
    /// Default New.
    /// </summary>
    public DocumentFlowRegNumCounterException()
      : base("Ошибка работы со счётчиком рег.номеров документов") {
    }

    /// <summary>
    /// New с параметрами.
    /// </summary>
    /// <param name="message">Сообщение.</param>
    public DocumentFlowRegNumCounterException(String message)
      : base(String.Format("{0}. {1}", "Ошибка работы со счётчиком рег.номеров документов", message)) {
    }

    /// <summary>
    /// New с параметрами.
    /// </summary>
    /// <param name="message">Сообщение.</param>
    /// <param name="innerException">Вложенное исключение.</param>
    public DocumentFlowRegNumCounterException(String message, Exception innerException)
      : base(String.Format("{0}. {1}", "Ошибка работы со счётчиком рег.номеров документов", message), innerException) {
    }

    /// <summary>
    /// New для сериализации.
    /// </summary>
    /// <param name="info">Данные для сериализации или десериализации.</param>
    /// <param name="context">Контекст для сериализации.</param>
    protected DocumentFlowRegNumCounterException(SerializationInfo info, StreamingContext context)
      : base(info, context) {
    }
  }
}
