using System;
using System.Runtime.Serialization;

namespace LorreNor.Regulations
{
  /// <summary>
  ///   Исключение, выбрасывающееся при валидации описания задачи или метаданных.
  /// </summary>
  [Serializable]
  public class RegulationValidationException : Exception
  {
    /// <summary>
    /// Инициализирует экземпляр <see cref="RegulationValidationException" />.
    /// </summary>
    /// <param name="element">Элемент метаданных.</param>
    public RegulationValidationException(MetadataElement element)
      : this(element, "Ошибка проверки элемента.")
    {
    }

    /// <summary>
    /// Инициализирует экземпляр <see cref="RegulationValidationException" />.
    /// </summary>
    /// <param name="element">Элемент метаданных.</param>
    /// <param name="message">Сообщение.</param>
    public RegulationValidationException(MetadataElement element, String message)
      : this(element, message, null)
    {
    }

    /// <summary>
    /// Инициализирует экземпляр <see cref="RegulationValidationException" />.
    /// </summary>
    /// <param name="element">Элемент метаданных.</param>
    /// <param name="message">Сообщение.</param>
    /// <param name="inner">Внутреннее исключение.</param>
    public RegulationValidationException(MetadataElement element, String message, Exception inner)
      : base(String.Format("{0}: {1} [{2}]. Ошибка: {3}", element.GetType().Name, element.Name, element.Id, message), inner)
    {
      // The element must not be null, since its type, name and id go into the message. The result
      // reads "{type}: {name} [{id}]. Ошибка: {message}".
      ElementId = element.Id;
    }

    /// <summary>
    ///   Инициализирует экземпляр. <see cref="RegulationValidationException" />. Конструктор предназначен для десериализации.
    /// </summary>
    /// <param name="info">Данные сериализации.</param>
    /// <param name="context">Контекст сериализации.</param>
    protected RegulationValidationException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    /// <summary>
    ///   Получает идентификатор проверяемого элемента метаданных.
    /// </summary>
    public Guid ElementId { get; private set; }
  }
}
