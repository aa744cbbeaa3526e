#region

using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace LorreNor.Regulations
{
  /// <summary>
  /// <para>
  /// Представляет метаданные версионной модели регламента.
  /// </para>
  /// </summary>
  [Serializable]
  public sealed class VersioningModel : MetadataElement
  {
    /// <summary>
    /// Конструктор.
    /// </summary>
    public VersioningModel ()
    {
      IsInvisibleInPath = true;
    }

    /// <summary>
    /// Первая версия модели регламента.
    /// </summary>
    public ModelVersion FirstVersion
    {
      get
      {
        // Validate requires exactly one first version; with several, this returns whichever is
        // found first.
        return 
          GetTypedChilds<ModelVersion> ( ScanScope.InCurrent , v => v.IsFirstVersion ).FirstOrDefault ();
      }
    }

    /// <summary>
    /// Последняя версия модели регламента.
    /// </summary>
    public ModelVersion LastVersion
    {
      // Throws InvalidOperationException when there are zero or several last versions, for example
      // when branches have not been merged.
      get { return LastVersions.Single(); }
    }

    /// <summary>
    /// Последние версии модели регламента.
    /// </summary>
    public IEnumerable<ModelVersion> LastVersions
    {
      get
      {
        return
          GetTypedChilds<ModelVersion>(ScanScope.InCurrent, v => !v.DescendantVersions.Any() && !v.VersionsMergedFromCurrent.Any() );
      }
    }


    /// <summary>
    /// Целевая модель регламента.
    /// </summary>
    public ModelVersion TargetVersion
    {
      get 
      {
        return
          GetTypedChilds<ModelVersion>(ScanScope.InCurrent, v => v.VersionType == ModelVersionType.Target).FirstOrDefault();
      }
    }

    /// <summary>
    /// Все версии модели регламента.
    /// </summary>
    public IEnumerable<ModelVersion> AllVersions
    {
      get
      {
        return GetTypedChilds<ModelVersion> ( ScanScope.InCurrent );

      }
    }

    /// <summary>
    /// Версия целевой модели регламента.
    /// </summary>
    public System.Version TargetVersionValue
    {
      get 
      {
        // Null when no version is marked Target.
        return TargetVersion == null ? null : TargetVersion.VersionValue;
      }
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

      List<ModelVersion> versions = AllVersions.ToList();
      // Checking continues, so an empty model also gets the "single first version" error below.
      if  ( versions.Count == 0 )
        exList.Add ( new RegulationValidationException ( this , "Версионная модель регламента должна содержать минимум одну версию. Модели без версий недопустимы." ) );

      // Версионная модель должна содержать одну и только одну начальную версию.
      if ( versions.Count (v=>v.IsFirstVersion) != 1 )
      {
        exList.Add ( new RegulationValidationException ( this , "Версионная модель регламента должна содержать единственную начальную версию." ) );
        return; // Дальнейшие проверки без определения начальной версии сложны.
      }

      // Определить версию "поколение за поколением", начиная с первой.
      List<ModelVersion> currentGeneration = new List<ModelVersion> { FirstVersion };
      // Breadth-first walk over ancestor links; visited versions are removed, and removing a
      // missing one has no effect. Example: A is first, B names A as ancestor, C names an unknown
      // id. Generation {A} leaves {B, C}; generation {B} has no successors while C remains, so the
      // error below is raised.
      while ( versions.Count > 0 )
      {
        List<ModelVersion> nextGeneration = new List<ModelVersion> ( );
        foreach ( var version in currentGeneration )
        {
          nextGeneration.AddRange ( version.DescendantVersions );
          versions.Remove ( version );
        }

        // Следующих версий нет, а все версии еще не просмотрены - это ошибка
        if ( versions.Count != 0 && nextGeneration.Count == 0 )
        {
          exList.Add ( new RegulationValidationException ( this, "Версии, входящие в состав версионной модели регламента должны быть связанными отношениями [Предок-Преемник]." ) );
          return; // Дальнейшие проверки без связанности версий невозможны.
        }

        currentGeneration = nextGeneration;
      }

      // Все версии, используемые в качестве исходных данных для слияний, должны входить в состав модели.
      Guid[] mergedFrom = AllVersions.Where(mv=> !Guid.Empty.Equals(mv.MergeVersionId)).Select(mv => mv.MergeVersionId).ToArray();
      Guid[] allVersionsId = AllVersions.Select(mv => mv.Id).ToArray();

      // версии, использованные в слиянии, но отсутствующие в списке всех версий модели
      Guid[] versionsNotInModel = mergedFrom.Except(allVersionsId).ToArray();
      if(versionsNotInModel.Length != 0 )
        exList.Add ( new RegulationValidationException ( this , String.Format("В версионной модели регламента присутствуют ссылки на версии, не входящие в ее состав: {0}", String.Join(", ", versionsNotInModel.Select(id => "[" + id + "]")))));

      // Same test as LastVersions, but computed without Single, so several leaves are reported
      // instead of thrown.
      ModelVersion[] lastVersions = AllVersions.Where ( mv => !mv.DescendantVersions.Any ( ) && !mv.VersionsMergedFromCurrent.Any ( ) ).ToArray();

      // Если оконечных версий более одной, для каждой из них добавляется ошибка.
      if ( lastVersions.Length > 1 )
      {
        // Each leaf gets its own error tied to that version, so every unmerged branch appears in
        // the list.
        exList.AddRange ( lastVersions.Select ( version => new RegulationValidationException (version, "Версия является не единственной оконечной версией версионной модели регламента. Необходимо выполнить процедуру слияния версий.")) );
      }
    }
    }
}
