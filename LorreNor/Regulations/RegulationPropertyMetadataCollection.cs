#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

#endregion

namespace LorreNor.Regulations
{
  /// <summary>
  /// Представляет коллекцию метаданных свойств регламента.
  /// Ключ - имя свойства регламента.
  /// </summary>
  [Serializable]
  public sealed class RegulationPropertyMetadataCollection : KeyedCollection<String,RegulationPropertyMetadata>, ICloneable
  {
    /// <summary>
    /// Конструктор.
    /// </summary>
    public RegulationPropertyMetadataCollection ()
    {
    }

    /// <summary>
    /// Возвращает ключ элемента коллекции.
    /// </summary>
    /// <param name="item">Метаданные свойства регламента.</param>
    /// <returns>Имя свойства регламента.</returns>
    protected override String GetKeyForItem ( RegulationPropertyMetadata item )
    {
      // The key is Name. Because unnamed items all become "myProperty", adding a second unnamed
      // item throws ArgumentException for a duplicate key.
      return item.Name;
    }

    /// <summary>
    /// Словарь метаданных свойств регламента, доступный только на чтение.
    /// </summary>
    internal IDictionary<String, RegulationPropertyMetadata> InternalDictionary
    {
      get
      {
        // KeyedCollection leaves Dictionary null while the collection is empty, so an empty
        // dictionary stands in for it.
        return new LorreNor.ProcessFlow.Helpers.ReadOnlyDictionary<String, RegulationPropertyMetadata> (
          Dictionary ?? new Dictionary<String, RegulationPropertyMetadata> ( 0 ) );
      }
    }

    internal RegulationPropertyMetadataCollection MakeClone ()
    {
      var clone = new RegulationPropertyMetadataCollection ( );
      // This is a deep copy: each item is cloned with its own read-only flag, so the clone shares
      // no metadata instances with the source.
      foreach ( var v in this )
        clone.Add ( v.MakeClone ( ) );
      return clone;
    }

    #region ICloneable Members

    object ICloneable.Clone ()
    {
      return MakeClone ();
    }

    #endregion
  }
}
