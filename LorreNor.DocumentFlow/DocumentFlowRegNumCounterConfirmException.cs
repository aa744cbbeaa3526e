using System;
using System.Runtime.Serialization;

namespace LorreNor.DocumentFlow {
  /// <summary>
  /// Ошибка подтверждения ранее выделенных рег.номеров документов.
  /// </summary>
  [Serializable]
  public class DocumentFlowRegNumCounterConfirmException : DocumentFlowRegNumCounterException {
    /// <summary>
    /// Default New.
    /// </summary>
    public DocumentFlowRegNumCounterConfirmException()
      : base("Ошибка подтверждения ранее выделенных рег.номеров документов") {
    }

    /// <summary>
    /// New с параметрами.
    /// </summary>
    /// <param name="message">Сообщение.</param>
    public DocumentFlowRegNumCounterConfirmException(String message)
      : base(String.Format("{0}. {1}", "Ошибка подтверждения ранее выделенных рег.номеров документов", message)) {
    }

    /// <summary>
    /// New с параметрами.
    /// </summary>
    /// <param name="message">Сообщение.</param>
    /// <param name="innerException">Вложенное исключение.</param>
    public DocumentFlowRegNumCounterConfirmException(String message, Exception innerException)
      : base(String.Format("{0}. {1}", "Ошибка подтверждения ранее выделенных рег.номеров документов", message), innerException) {
    }

    /// <summary>
    /// New для сериализации.
    /// </summary>
    /// <param name="info">Данные для сериализации или десериализации.</param>
    /// <param name="context">Контекст для сериализации.</param>
    protected DocumentFlowRegNumCounterConfirmException(SerializationInfo info, StreamingContext context)
      : base(info, context) {
    }
  }
}
