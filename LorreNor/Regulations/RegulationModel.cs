#region

using System;
using System.Collections.Generic;

#endregion

namespace LorreNor.Regulations
{
  /// <summary>
  /// <para>
  /// Представляет модель регламента.
  /// </para>
  /// </summary>
  public sealed class RegulationModel : RegulationElement
  {
    /// <summary>
    /// Конструктор.
    /// </summary>
    public RegulationModel ()
    {
    }

    #region IRegulationModelElement Members

    /// <summary>
    /// <para>
    /// Получает метаданные действий модели регламента.
    /// </para>
    /// </summary>
    public IEnumerable<ActivityElement> Activities
    {
      // Returns the ActivityElement children found with ScanScope.InCurrent; the result is
      // computed on each access.
      get { return GetTypedChilds<ActivityElement> (ScanScope.InCurrent); }
    }

    /// <summary>
    /// <para>
    /// Получает метаданные событий модели регламента.
    /// </para>
    /// </summary>
    public IEnumerable<EventElement> Events
    {
      get { return GetTypedChilds<EventElement> (ScanScope.InCurrent); }
    }

    /// <summary>
    /// Свойства регламента. Ключ - имя свойства,
    /// Значение - метаданные свойства регламента.
    /// </summary>
    public IDictionary<string, RegulationPropertyMetadata> RegulationProperties
    {
      // A new read-only wrapper is built on every access, so callers cannot add or remove
      // properties through it. Changes go through InternalRegulationProperties.
      get { return GetPropertyValue<RegulationPropertyMetadataCollection>( regulationPropertiesProperty ).InternalDictionary; }
    }
    /// <summary>
    /// Метаданные пользовательских аргументов модели регламента.
    /// </summary>
    internal RegulationPropertyMetadataCollection InternalRegulationProperties
    {
      get { return GetPropertyValue<RegulationPropertyMetadataCollection> ( regulationPropertiesProperty ); }
    }


    /// <summary>
    /// <para>
    /// Получает или задает пространство имен, содержащих типы, метаданные рабочих правил модели регламента.
    /// </para>
    /// </summary>
    public String Namespace
    {
      get { return GetPropertyValue<String>( namespaceProperty ); }
      internal set 
      {
        SetPropertyValue( namespaceProperty, value );
      }
    }

    /// <summary>
    /// Версия модели регламента.
    /// </summary>
    public Version ModelVersion
    {
      get
      {
        // A model whose parent is not a ModelVersion, including one with no parent, reports 1.0.
        // That matches the default value of ModelVersion.VersionValue.
        var parent = Parent;

        if ( parent is ModelVersion )
          return ( parent as ModelVersion ).VersionValue;

        return new Version(1, 0);
      }
    }

    #endregion

    /// <summary>
    /// Длительность задачи.
    /// </summary>
    internal TimeSpan Duration
    {
      get
      {
        RegulationPropertyMetadata durationProperty;

        // Only a property named exactly "Duration" of type TimeSpan counts. A missing property or
        // one of another type yields TimeSpan.Zero rather than an error.
        if ( RegulationProperties.TryGetValue( "Duration", out durationProperty ) &&
          durationProperty.Type == RegulationPropertyTypes.TimeSpan )
          return durationProperty.GetDefaultValue<TimeSpan>();

        return default(TimeSpan);
      }
    }


    /// <summary>
    /// Создает <see cref="Property"/>, для свойства <see cref="RegulationProperties"/>.
    /// </summary>
    private Property RegulationPropertiesFactory ()
    {
      return PropertyFactory ( "RegulationProperties",  new RegulationPropertyMetadataCollection ( ) );
    }


    /// <summary>
    /// Создает <see cref="Property"/>, для свойства <see cref="Namespace"/>.
    /// </summary>
    /// <returns></returns>
    private Property NamespaceFactory ()
    {
      return PropertyFactory ( "Namespace", String.Empty );
    }

    /// <summary>
    /// Обновляет кэш свойств объекта.
    /// </summary>
    protected override void UpdatePropertiesCacheOverride ()
    {
      base.UpdatePropertiesCacheOverride ();

      // These fields are marked [NonSerialized], so this override is the only place that fills
      // them. The base call runs first so that base descriptors exist before the derived ones.
      regulationPropertiesProperty = new Lazy<Property> ( RegulationPropertiesFactory );
      namespaceProperty = new Lazy<Property> ( NamespaceFactory );
    }

    /// <summary>
    /// Осуществляет проверку текущего элемента на корректность.
    /// </summary>
    /// <param name="exList">
    /// Список ошибок проверки элемента и его зависимых элементов. Конкретная реализация
    /// должна добавлять сюда найденные ошибки с помощью <see cref="List{T}.Add(T)"/>.
    /// </param>
    protected override void Validate ( List<RegulationValidationException> exList )
    {
      base.Validate ( exList );

      // The default value is String.Empty, so a model whose namespace was never set always fails
      // this check.
      if ( String.IsNullOrWhiteSpace ( Namespace ) )
        exList.Add ( new RegulationValidationException (
          this, "Поле [Namespace] не должно быть null или состоять из пробелов." ) );
    }
    
    /// <summary>
    /// Метод является точкой расширения возможности восстановления дефолтного значения свойства.
    /// </summary>
    /// <param name="propertyName">Имя свойства.</param>
    /// <param name="propertyValue">Значение свойства.</param>
    /// <returns><c>True</c> если свойство не должно исключаться из сериализации, иначе <c>False</c>.</returns>
    protected override Boolean ShouldSerializeProperty ( String propertyName, Object propertyValue )
    {
      switch ( propertyName )
      {
        case "Namespace":
          // A blank namespace is left out of serialization; on reading it falls back to the
          // String.Empty default, so nothing is lost.
          return !String.IsNullOrWhiteSpace ( propertyValue as String );
        default:
          return base.ShouldSerializeProperty ( propertyName, propertyValue );
      }
    }


    /// <summary>
    /// Метод выполняет слияние текущей модели регламента с другим элементом.
    /// </summary>
    /// <param name="element">
    /// <para>
    /// Элемент, с которым выполняется слияние. Элемент должен иметь тот же тип, что и
    /// текущий элемент, иначе возникнет исключение <see cref="ArgumentException"/>.
    /// </para>
    /// </param>
    /// <exception cref="ArgumentException">
    /// Элемент имеет тип отличный от типа текущего элемента.
    /// </exception>
    internal override void Merge(MetadataElement element)
    {
      // Элемент для слияния с текущим элементом должен быть моделью регламента.
      // Если поступает ссылка на элемент с типом, отличным от текущего - это ошибка логики.
      var otherElement = element as RegulationModel;
      // The type is checked before base.Merge, so a wrong argument throws before any part of the
      // merge is applied.
      if ( otherElement == null )
        throw new ArgumentException( "Слияние моделей регламента с другими элементами не поддерживается." );

      base.Merge( element );

      // Regulation properties are merged after the base merge, using the collections of both
      // models.
      MetadataElement.MergeRegulationProperties( InternalRegulationProperties, otherElement.InternalRegulationProperties );  
    }

    [NonSerialized]
    private Lazy<Property> regulationPropertiesProperty;

    [NonSerialized]
    private Lazy<Property> namespaceProperty;
  }
}
