#region

using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace LorreNor.Regulations
{
  /// <summary>
  /// <para>
  /// Представляет метаданные версии модели регламента.
  /// </para>
  /// </summary>
  [Serializable]
  public sealed class ModelVersion : MetadataElement
  {
    [NonSerialized]
    private Lazy<Property> versionValueProperty;

    [NonSerialized]
    private Lazy<Property> ancestorVersionIdProperty;

    [NonSerialized]
    private Lazy<Property> versionTypeProperty;

    [NonSerialized]
    private Lazy<Property> mergeVersionIdProperty;

    /// <summary>
    /// Конструктор.
    /// </summary>
    public ModelVersion ()
    {
      IsInvisibleInPath = true;
    }

    /// <summary>
    /// Версия, которой соответствует текущая модель регламента.
    /// </summary>
    public Version VersionValue
    {
      // Defaults to 1.0 through VersionValueFactory.
      get { return GetPropertyValue<Version> ( versionValueProperty ); }
      internal set { SetPropertyValue ( versionValueProperty, value ); }
    }

    /// <summary>
    /// Возвращает статус версии модели регламента <see cref="ModelVersionType"/>.
    /// </summary>
    public ModelVersionType  VersionType
    {
      get { return GetPropertyValue<ModelVersionType>( versionTypeProperty ); }
      internal set { SetPropertyValue ( versionTypeProperty, value ); }
    }

    /// <summary>
    /// Идентификатор предыдущей версии модели регламента.
    /// </summary>
    public Guid AncestorVersionId
    {
      get { return GetPropertyValue<Guid>( ancestorVersionIdProperty ); }
      internal set { SetPropertyValue ( ancestorVersionIdProperty, value ); }
    }

    /// <summary>
    /// Предыдущая версия модели регламента.
    /// </summary>
    public ModelVersion AncestorVersion
    {
      get 
      { 
        // Returns null when no version with that id is found. SingleOrDefault throws
        // InvalidOperationException if two versions share the id.
        return 
          GetTypedChilds<ModelVersion>( ScanScope.InParent, v => v.Id == AncestorVersionId ).SingleOrDefault(); 
      }
    }

    /// <summary>
    /// Идентификатор версии, слиянием которой образована текущая версия.
    /// </summary>
    public Guid MergeVersionId
    {
      get { return GetPropertyValue<Guid>( mergeVersionIdProperty ); }
      internal set { SetPropertyValue ( mergeVersionIdProperty, value ); }
    }

    /// <summary>
    /// Версия, слиянием которой образована текущая версия.
    /// </summary>
    public ModelVersion MergeVersion
    {
      get
      {
        return
          GetTypedChilds<ModelVersion>(ScanScope.InParent, v => v.Id == MergeVersionId).SingleOrDefault();
      }
    }

    /// <summary>
    /// Метаданные модели регламента.
    /// </summary>
    public RegulationModel Model
    {
      get
      {
        // If several models exist, only the first is returned; Validate reports any count other
        // than one.
        return GetTypedChilds<RegulationModel> ( ScanScope.InCurrent ).FirstOrDefault ();
      }
    }

    /// <summary>
    /// Версии модели регламента, для которых текущая является предком.
    /// </summary>
    public IEnumerable<ModelVersion> DescendantVersions
    {
      get
      {
        return
          GetTypedChilds<ModelVersion>(ScanScope.InParent, v => Id.Equals(v.AncestorVersionId));
      }
    }

    /// <summary>
    /// Версии, которые образованы слиянием текущей версии.
    /// </summary>
    public IEnumerable<ModelVersion> VersionsMergedFromCurrent
    {
      get
      {
        return
          GetTypedChilds<ModelVersion>(ScanScope.InParent, v => Id.Equals(v.MergeVersionId));
      }
    }

    /// <summary>
    /// Указывает, что версия является первой.
    /// </summary>
    public Boolean IsFirstVersion
    {
      get
      {
        Guid empty = Guid.Empty;
        // The ancestor id defaults to Guid.Empty, so every version counts as first until its
        // ancestor is set.
        return empty.Equals(AncestorVersionId);
      }
    }

    /// <summary>
    /// Создает <see cref="Property" /> для версии модели регламента.
    /// </summary>
    /// <returns> Сконфигурированный объект <see cref="Property" />. </returns>
    private Property VersionValueFactory ()
    {
      return PropertyFactory ( "Version" , new Version ( 1 , 0 ) );
    }
    /// <summary>
    /// Создает <see cref="Property"/> для идентификатора предыдущей версии модели регламента.
    /// </summary>
    /// <returns> Сконфигурированный объект <see cref="Property"/>. </returns>
    private Property AncestorVersionIdFactory ()
    {
      return PropertyFactory ( "AncestorVersionId" , Guid.Empty );
    }

    /// <summary>
    /// Создает <see cref="Property" /> для статуса версии модели регламента.
    /// </summary>
    /// <returns> Сконфигурированный объект <see cref="Property" />. </returns>
    private Property VersionTypeFactory ()
    {
      // New versions get WithState unless set otherwise.
      return PropertyFactory ( "VersionType" , ModelVersionType.WithState );
    }

    /// <summary>
    /// Создает <see cref="Property"/> для идентификатора версии, слиянием с которой образована текущая версия.
    /// </summary>
    /// <returns> Сконфигурированный объект <see cref="Property"/>. </returns>
    private Property MergeVersionIdFactory ()
    {
      return PropertyFactory ( "MergeVersionId" , Guid.Empty );
    }

    /// <summary>
    /// Обновляет кэш свойств объекта.
    /// </summary>
    protected override void UpdatePropertiesCacheOverride ()
    {
      base.UpdatePropertiesCacheOverride ();

      versionValueProperty = new Lazy<Property> ( VersionValueFactory );
      ancestorVersionIdProperty = new Lazy<Property> ( AncestorVersionIdFactory );
      versionTypeProperty = new Lazy<Property> ( VersionTypeFactory );
      mergeVersionIdProperty = new Lazy<Property> ( MergeVersionIdFactory );
    }

    /// <summary>
    /// Осуществляет проверку текущего элемента на корректность.
    /// </summary>
    /// <param name="exList">
    /// Список ошибок проверки элемента и его зависимых элементов. Конкретная реализация
    /// должна добавлять сюда найденные ошибки с помощью <see cref="List{T}.Add(T)"/>.
    /// </param>
    protected override void Validate(List<RegulationValidationException> exList)
    {
      base.Validate(exList);

      // Exactly one model is required. Model returns only the first, so extra models would be
      // silently ignored at runtime.
      if(GetTypedChilds<RegulationModel>(ScanScope.InCurrent).Count() != 1 )
        exList.Add ( new RegulationValidationException ( this , "Версия модели должна содержать единственный вложенный элемент модели." ) );

      // Если существуют одна или несколько версий, для которых данная версия объявлена предком, а версия объявлена целевой, то это ошибка.
      Int32 descendantVersionsCount = DescendantVersions.Count();
      // Only ancestor links count here. A target version that is only used as a merge source is
      // not reported.
      if(descendantVersionsCount > 0 && VersionType == ModelVersionType.Target)
        exList.Add ( new RegulationValidationException ( this , "Версия модели, помеченная как целевая, не должна иметь версий-преемников." ) );
    }
  }
}
