#region

using System;
using System.Collections.Generic;

#endregion

namespace LorreNor.Regulations
{
  /// <summary>
  /// <para>
  /// Представляет собой метаданные рабочего правила модели регламента.
  /// </para>
  /// </summary>
  [Serializable]
  public sealed class RuleElement : RegulationElement
  {
    /// <summary>
    /// Конструктор.
    /// </summary>
    public RuleElement ()
    {
    }

    #region IRuleElement Members

    /// <summary>
    /// <para>
    /// Получает адрес, по которому расположена пользовательская бизнес-логика
    /// рабочего правила.
    /// </para>
    /// </summary>
    public String RuleAddress
    {
      get { return GetPropertyValue<String>( ruleAddressProperty ); }
      internal set
      {
        SetPropertyValue( ruleAddressProperty, value );
      }
    }


    /// <summary>
    /// Флаг, указывающий необходимость генерирации кода для данного правила.
    /// </summary>
    public Boolean GenerateCodeForRule
    {
      get { return GetPropertyValue<Boolean>( generateCodeForRuleProperty ); }
      internal set
      {
        SetPropertyValue( generateCodeForRuleProperty, value );
      }
    }

    /// <summary>
    /// Имя класса, возвращаемого <see cref="RuleAddress"/>.
    /// </summary>
    public String RuleClassName
    {
      get { return GetPropertyValue<String>( ruleClassNameProperty ); }
      internal set
      {
        SetPropertyValue( ruleClassNameProperty, value );
      }
    }

    #endregion

    /// <summary>
    /// Создает <see cref="Property"/>, для свойства <see cref="RuleAddress"/>.
    /// </summary>
    /// <returns></returns>
    private Property RuleAddressFactory ()
    {      return PropertyFactory ( "RuleAddress", String.Empty );    }

    /// <summary>
    /// Создает <see cref="Property"/>, для свойства <see cref="GenerateCodeForRule"/>.
    /// </summary>
    /// <returns></returns>
    private Property GenerateCodeForRuleFactory()
    {
      // Code generation is off by default, so a new rule needs an absolute RuleAddress to pass
      // validation.
      return PropertyFactory("GenerateCodeForRule", false);
    }

    /// <summary>
    /// Создает <see cref="Property"/>, для свойства <see cref="RuleClassName"/>.
    /// </summary>
    /// <returns></returns>
    private Property RuleClassNameFactory ()
    {      return PropertyFactory ( "RuleClassName", String.Empty );    }


    /// <summary>
    /// Обновляет кэш свойств объекта.
    /// </summary>
    protected override void UpdatePropertiesCacheOverride ()
    {
      base.UpdatePropertiesCacheOverride ();

      // These fields are not serialized; this override is what creates them after the base cache
      // is rebuilt.
      ruleAddressProperty = new Lazy<Property> ( RuleAddressFactory );
      generateCodeForRuleProperty = new Lazy<Property>(GenerateCodeForRuleFactory);
      ruleClassNameProperty = new Lazy<Property> ( RuleClassNameFactory );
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
      // A rule without a parent gets a single error and none of the address checks.
      if ( Parent != null )
      {
        // Falls back to the Id only when Name is null; an empty name is printed as is.
        var parentName = Parent.Name ?? Parent.Id.ToString ( );

        // With generation on, both the class name and the address must be non-blank, but the
        // address need not be a URI.
        if(GenerateCodeForRule)
        {
          if ( String.IsNullOrWhiteSpace (RuleClassName ) )
            exList.Add ( new RegulationValidationException (this,
                String.Format ( "Поле [{0}] работы '{1}' не должно быть null или состоять из пробелов, так как для работы установлена опция генерации кода [{2}].",
                  "RuleClassName", parentName, "GenerateCodeForRule" ) ) );

          if ( String.IsNullOrWhiteSpace ( RuleAddress ) )
            exList.Add ( new RegulationValidationException ( this,
                String.Format ( "Поле [{0}] работы '{1}' не должно быть null или состоять из пробелов, так как для работы установлена опция генерации кода [{2}].",
                  "RuleAddress", parentName, "GenerateCodeForRule" ) ) );
        }
        else
        {
          if ( String.IsNullOrWhiteSpace ( RuleAddress ) || !Uri.IsWellFormedUriString ( RuleAddress, UriKind.Absolute ) )
            exList.Add ( new RegulationValidationException ( this,
              String.Format ("Поле [{0}] работы '{1}'должно содержать валидный абсолютный адрес правила, так как для работы не установлена опция генерации кода [{2}].", 
                "RuleAddress", parentName, "GenerateCodeForRule" ) ) );
        }
      }
      else
        exList.Add ( new RegulationValidationException ( this, "Для правила не установлена работа-родитель." ) );
    }

    /// <summary>
    /// Метод является точкой расширения возможности восстановления дефолтного значения свойства.
    /// </summary>
    /// <param name="propertyName">Имя свойства.</param>
    /// <param name="propertyValue">Значение свойства.</param>
    /// <returns><c>True</c> если свойство не должно исключаться из сериализации, иначе <c>False</c>.</returns>
    protected override Boolean ShouldSerializeProperty(String propertyName, Object propertyValue)
    {
      switch (propertyName)
      {
        case "RuleAddress":
        case "RuleClassName":
          // Blank values are left out and come back as the String.Empty defaults.
          return !String.IsNullOrWhiteSpace( propertyValue as String );
        default:
          return base.ShouldSerializeProperty(propertyName, propertyValue);
      }
    }

    [NonSerialized]
    private Lazy<Property> ruleAddressProperty;

    [NonSerialized]
    private Lazy<Property> generateCodeForRuleProperty;

    [NonSerialized]
    private Lazy<Property> ruleClassNameProperty;
  }
}
