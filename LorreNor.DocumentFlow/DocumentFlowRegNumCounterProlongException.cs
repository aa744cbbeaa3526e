using System;
using System.Runtime.Serialization;

namespace LorreNor.DocumentFlow {
  /// <summary>
  /// Ошибка продления ранее выделенных рег.номеров документов.
  /// </summary>
  [Serializable]
  public class DocumentFlowRegNumCounterProlongException : DocumentFlowRegNumCounterException {
    /// <summary>
    /// Default New.
    /// </summary>
    public DocumentFlowRegNumCounterProlongException()
      : base("Ошибка продления ранее выделенных рег.номеров документов") {
    }

    /// <summary>
    /// New с параметрами.
    /// </summary>
    /// <param name="message">Сообщение.</param>
    public DocumentFlowRegNumCounterProlongException(String message)
      : base(String.Format("{0}. {1}", "Ошибка продления ранее выделенных рег.номеров документов", message)) {
    }

    /// <summary>
    /// New с параметрами.
    /// </summary>
    /// <param name="message">Сообщение.</param>
    /// <param name="innerException">Вложенное исключение.</param>
    public DocumentFlowRegNumCounterProlongException(String message, Exception innerException)
      : base(String.Format("{0}. {1}", "Ошибка продления ранее выделенных рег.номеров документов", message), innerException) {
    }

    /// <summary>
    /// New для сериализации.
    /// </summary>
    /// <param name="info">Данные для сериализации или десериализации.</param>
    /// <param name="context">Контекст для сериализации.</param>
    protected DocumentFlowRegNumCounterProlongException(SerializationInfo info, StreamingContext context)
      : base(info, context) {
    }
  }
}
