/*
 * Holds the metadata of one regulation property: its name, type, description, two access levels
 * and a default value kept as a string. The type is resolved to an ITypeDefinition from Converters
 * and cached in a non-serialized field; that definition checks, deserializes and produces default
 * values. Every setter calls ThrowIfReadonly first, so after SetReadonly any assignment throws
 * InvalidOperationException. Changing Type re-resolves the definition and replaces a default value
 * that no longer parses. MakeClone copies the fields directly and resolves the definition again.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

using static LorreNor.ProcessFlow.DataContainerDefinitions;
using DefaultValueAttribute = System.ComponentModel.DefaultValueAttribute;

namespace LorreNor.Regulations
{
  /// <summary>
  /// Класс метаданных для свойства регламента.
  /// </summary>
  [Serializable]
  public sealed class RegulationPropertyMetadata : ICloneable, IEquatable<RegulationPropertyMetadata>
  {
    #region Static members

    private const string DefaultPropertyName = "myProperty";

    #endregion

    /// <summary>
    /// Инициализирует экземпляр <see cref="RegulationPropertyMetadata" /> с значениями по умолчанию.
    /// </summary>
    public RegulationPropertyMetadata ()
    {
      type = RegulationPropertyTypes.String;
      defaultValue = String.Empty;
      description = "";

      // Resolves the definition for String at construction, so CheckPropertyValue and
      // GetDefaultValue work before Type is ever set; if Converters has no String entry, the
      // constructor throws.
      UpdateTypeDefinition ();
    }

    /// <summary>
    /// Возвращает или задает имя свойства регламента. Имя свойства должно
    /// быть составным идентификатором и являться валидным образом для всех ЯП.
    /// </summary>
    public String Name
    {
      get { return name; }
      set
      {
        ThrowIfReadonly ();
        // Null or empty becomes DefaultPropertyName without validation, while a whitespace-only
        // name such as " " reaches ValidateName and throws.
        name = String.IsNullOrEmpty(value) ? DefaultPropertyName : ValidateName (value);
      }
    }

    /// <summary>
    /// Возвращает или задает тип данных свойства регламента.
    /// </summary>
    public RegulationPropertyTypes Type
    {
      get { return type; }
      set
      {
        ThrowIfReadonly ();
        type = value;

        // The definition must be updated before the check below, so the old default string is
        // tested against the new type; if it fails to parse, it is replaced through the
        // DefaultValue setter, which checks the generated value once more.
        UpdateTypeDefinition ();
        if ( !CheckPropertyValue ( DefaultValue ) )
          DefaultValue = GetDefaultTypeValue ();
      }
    }
    #region IRegulationPropertyMetadata Members

    /// <summary>
    /// Возвращает или задает описание свойства регламента.
    /// </summary>
    [DefaultValue("")]
    public String Description
    {
      get { return description; }
      set
      {
        ThrowIfReadonly ();
        description = value;
      }
    }

    /// <summary>
    /// Возвращает или задает уровень доступа свойства для куратора регламента.
    /// </summary>
    public CuratorAccessTypes CuratorAccessType
    {
      get { return curatorAccessType; }
      set
      {
        ThrowIfReadonly ();
        curatorAccessType = value;
      }
    }

    /// <summary>
    /// Возвращает или задает уровень доступа свойства для ЯП.
    /// </summary>
    public ProgrammaticAccessTypes ProgrammaticAccessType
    {
      get { return programmaticAccessType; }
      set
      {
        ThrowIfReadonly ();
        programmaticAccessType = value;
      }
    }

    /// <summary>
    /// Возвращает или задает значение свойства регламента по умолчанию, сериализованное в строку.
    /// </summary>
    public String DefaultValue
    {
      get { return defaultValue; }
      set
      {
        ThrowIfReadonly ();
        // Rejects any string the current TypeDefinition cannot deserialize, so a value set here
        // always parses for the type it was set under.
        CheckPropertyValueAndThrow ( value );
        defaultValue = value;
      }
    }

    #endregion

    /// <summary>
    /// Определение универсального типа данных.
    /// </summary>
    private ITypeDefinition TypeDefinition
    {
      get
      {
        // typeDefinition is not serialized, so after deserialization it is null and is resolved
        // here on first use.
        if ( typeDefinition == null )
          UpdateTypeDefinition ();
        return typeDefinition;
      }
    }

    /// <summary>
    /// Делает метаданные свойства доступными только на чтение.
    /// </summary>
    internal void SetReadonly ()
    {
      isReadonly = true;
    }
    /// <summary>
    /// Возвращает значение по умолчанию из десериализованного свойства
    /// <see cref="DefaultValue"/>.
    /// </summary>
    /// <typeparam name="TProperty"> Тип свойства. </typeparam>
    /// <returns> Значение свойства регламента. </returns>
    public TProperty GetDefaultValue<TProperty>()
    {
      // A direct cast of the deserialized object; a boxed value type unboxes only to its exact
      // type, so a mismatched TProperty throws InvalidCastException.
      return (TProperty)GetDefaultValue();
    }
    /// <summary>
    /// Возвращает значение по умолчанию из десериализованного свойства
    /// <see cref="DefaultValue"/>.
    /// </summary>
    /// <returns> Значение свойства регламента. </returns>
    public Object GetDefaultValue()
    {
      return TypeDefinition.DeserializeValue(DefaultValue);
    }

    private static Regex PropertyNameRegexFactory()
    {
      // Anchored at both ends, so the whole name must match; the first character class has no
      // digits, so "1abc" fails and "_a1" passes.
      return new Regex ( "^[a-z,A-Z,_][a-z,A-Z,0-9,_]*$" );
    }

    /// <summary>
    /// Built once on the first name validation and shared by all instances; Lazy&lt;T&gt; by
    /// default creates it only once even under concurrent access.
    /// </summary>
    private static readonly Lazy<Regex> PropertyNameRegex
      = new Lazy<Regex> ( PropertyNameRegexFactory );

    private static String ValidateName ( String name )
    {
      if ( String.IsNullOrWhiteSpace ( name ) )
        throw new ArgumentException ( "Имя свойства регламента не быть пустым." );
      if ( !PropertyNameRegex.Value.IsMatch ( name ) )
        throw new ArgumentException ( "Имя свойства регламента должно " +
          "состоять из латинских букв, цифр и символа подчеркивания " +
          "и не должно начинаться с цифры." );
      return name.Trim ();
    }

    private static Boolean TryGetTypeDefinition (
      RegulationPropertyTypes type, out ITypeDefinition definition )
    {
      // Matches by type-name string with ordinal comparison; when several converters match, the
      // first one wins.
      var typeName = type.ToTypeName();
      definition = Converters.FirstOrDefault ( conv => String.Equals ( conv.TypeName, typeName ) );
      return definition != null;
    }

    private static Boolean TryGetTypeDefinition ( Type type, out ITypeDefinition definition )
    {
      definition = Converters.FirstOrDefault ( conv => conv.Type == type );
      return definition != null;
    }
    private void UpdateTypeDefinition ()
    {
      // The out argument writes typeDefinition even on failure, leaving it null before the
      // exception is thrown.
      if ( !TryGetTypeDefinition ( type, out typeDefinition ) )
        throw new InvalidOperationException (
          "Неизвестное значение типа свойства регламента." );
    }

    private void CheckPropertyValueAndThrow ( String value )
    {
      if ( !CheckPropertyValue ( value ) )
        throw new InvalidOperationException (
          String.Format ( "Значение [{0}] недопустимо для типа [{1}]" , value , Type ) );
    }

    private Boolean CheckPropertyValue ( String value )
    {
      Object result;
      // The parsed object is discarded; only whether parsing succeeds matters.
      return TypeDefinition.TryDeserializeValue ( value , out result );
    }

    internal String GetDefaultTypeValue ()
    {
      // String and Uri are handled first because neither has a public parameterless constructor,
      // which Activator.CreateInstance below requires.
      if ( Type == RegulationPropertyTypes.String )
        return String.Empty;

      if ( Type == RegulationPropertyTypes.Uri )
        return "logicalcatalog://";

      // Определиться типом собственно свойства или элементов массива.
      var definition = TypeDefinition;
      var clrType = definition.Type;

      if ( Type.IsArrayType ( ) )
      {
        // For array types the definition's CLR type is generic and its first generic argument is
        // the element type; with Int32 elements, the result is the serialized default Int32
        // instance, not an empty array.
        clrType = definition.Type.GetGenericArguments( )[ 0 ];

        if ( !TryGetTypeDefinition ( clrType , out definition ) )
          throw new InvalidOperationException ( String.Format (
            "Тип [{0}] элемента массива свойства [{1}] не поддерживается." , clrType , name ) );
      }

      // Сохранить экземпляр по умолчанию.
      return definition.SerializeValue(Activator.CreateInstance(clrType));
    }

    private void ThrowIfReadonly ()
    {
      if ( isReadonly )
        throw new InvalidOperationException ( String.Format (
          "Метаданные свойства [{0}] регламента доступны только на чтение и не могут быть изменены." ,
          Name ) );
    }

    #region Create clone

    /// <summary>
    /// The object initializer sets fields directly, bypassing the setters, so a readonly source
    /// produces a readonly clone without throwing.
    /// </summary>
    internal RegulationPropertyMetadata MakeClone ()
    {
      // Создать копию.
      var clone = new RegulationPropertyMetadata
      {
        name = name,
        description = description,
        defaultValue = defaultValue,
        curatorAccessType = curatorAccessType,
        isReadonly = isReadonly,
        programmaticAccessType = programmaticAccessType,
        type = type,
      };
      // The constructor has already resolved the String definition, so this call is needed to
      // match the copied type.
      clone.UpdateTypeDefinition ();
      return clone;
    }
    #endregion

    #region ICloneable Members

    Object ICloneable.Clone ()
    {
      return MakeClone ();
    }

    #endregion

    #region IEquatable Members

    Boolean IEquatable<RegulationPropertyMetadata>.Equals ( RegulationPropertyMetadata other )
    {
      if ( other == null )
        return false;

      if ( ReferenceEquals ( this , other ) )
        return true;

      // Compares every serialized field with ordinal string equality; typeDefinition is left out
      // because it is derived from type.
      return 
        isReadonly.Equals ( other.isReadonly ) && String.Equals ( name , other.name ) && type == other.type && 
        String.Equals ( description , other.description ) && curatorAccessType == other.curatorAccessType && 
        programmaticAccessType == other.programmaticAccessType && String.Equals ( defaultValue , other.defaultValue );
    }

    #endregion

    #region Private members

    /// <summary>
    /// Set only by SetReadonly and copied by MakeClone; no member shown here clears it.
    /// </summary>
    private Boolean isReadonly;
    private String name;
    private RegulationPropertyTypes type;
    private String description;
    private CuratorAccessTypes curatorAccessType;
    private ProgrammaticAccessTypes programmaticAccessType;
    private String defaultValue;
    /// <summary>
    /// A cache derived from type; it is rebuilt by UpdateTypeDefinition whenever type changes or
    /// the cache is found empty.
    /// </summary>
    [NonSerialized]
    private ITypeDefinition typeDefinition;

    #endregion
  }
}
