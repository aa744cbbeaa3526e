using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LorreNor.Shared
{
  /// <summary>
  /// Информация о стратегии
  /// </summary>
  [Serializable]
  [DebuggerDisplay("{this.name}:  {this.instanceType}")]
  internal sealed class StrategySettings
  {
    public const string NotFoundErrorAction = "Error";

    private readonly string configSource;
    private readonly string name;
    private readonly string instanceType;
    private readonly string notFoundAction;
    private readonly Dictionary<string, string> advancedAttributes;
    private readonly Dictionary<string, string> advancedElements;
    private bool notFound;

    /// <summary>
    /// Создает объект, описывающий стратегию из config-файла
    /// </summary>
    public StrategySettings(string configSource, string name, string instanceType, string notFoundAction, Dictionary<string, string> attributes, Dictionary<string, string> elements)
    {
      this.configSource = configSource;
      this.name = name;
      this.instanceType = instanceType;
      this.notFoundAction = notFoundAction;
      this.advancedAttributes = attributes;
      this.advancedElements = elements;
    }

    /// <summary>
    /// Возвращает имя стратегии
    /// </summary>
    public string Name
    {
      get { return this.name;}
    }

    /// <summary>
    /// Возвращает имя класса из конфига
    /// </summary>
    public string InstanceType
    {
      get { return this.instanceType; }
    }

    /// <summary>
    /// Возвращает событие, происходящее при отсутствии сервиса
    /// </summary>
    public string NotFoundAction
    {
      get { return this.notFoundAction; }
    }

    /// <summary>
    /// Нужно ли кидать ошибку, если сервис не найден.
    /// </summary>
    public bool ErrorIfNotFound
    {
      // Ordinal, case-sensitive comparison against "Error"; a null NotFoundAction gives false, so
      // only the exact string "Error" makes a missing service an error.
      get { return StrategySettings.NotFoundErrorAction.Equals(this.NotFoundAction); }
    }

    /// <summary>
    /// Имеет ли стратегия расширенные настройки
    /// </summary>
    public bool HasAdvancedSettings
    {
      // Throws NullReferenceException if either dictionary was passed as null; the constructor
      // stores them without checking.
      get { return this.advancedAttributes.Count != 0 || this.advancedElements.Count != 0; }
    }

    /// <summary>
    /// Возвращает аттрибуты расширенных настроек
    /// </summary>
    public Dictionary<string, string> AdvancedAttributes
    {
      // The stored dictionary itself is returned, so changes by a caller also change
      // HasAdvancedSettings.
      get { return this.advancedAttributes; }
    }

    /// <summary>
    /// Возвращает элементы расширенных настроек
    /// </summary>
    public Dictionary<string, string> AdvancedElements
    {
      get { return this.advancedElements; }
    }

    /// <summary>
    /// Файл, из которого загружены настройки
    /// </summary>
    public string ConfigSource
    {
      get { return this.configSource;}
    }

    /// <summary>
    /// Была ли стратегия не найдена
    /// </summary>
    public bool NotFound
    {
      get { return this.notFound; }
    }

    /// <summary>
    /// Записывает ишибку о том, что стратегия не найдена
    /// </summary>
    public ConfigurationLoadException MarkNotFound()
    {
      // The flag is set before the exception is built, so the settings stay marked as missing even
      // if the caller never throws the returned exception.
      this.notFound = true;

      // Null and empty instanceType are treated alike, so the type part is left out of the message
      // instead of printing empty brackets.
      string message = string.IsNullOrEmpty(this.instanceType) ?
        "Не удалось найти реализацию стратегии c именем [" + this.name + "]" :
        "Не удалось найти реализацию стратегии c именем [" + this.name + "] и типом реализации [" + this.instanceType + "] ";
      
      // The exception is returned, not thrown; deciding whether to throw is left to the caller,
      // for example via ErrorIfNotFound.
      ConfigurationLoadException exception = new ConfigurationLoadException(
        message, 
        this.configSource,
        0
        );

      return exception;
    }
  }
}
