using System;
using System.Collections.Generic;
using System.Linq;

namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Версия операционной модели
    /// </summary>
    [Serializable]
    public sealed class ModelVersion : MetadataElement
    {
        /// <summary>
        /// Значение версии
        /// </summary>        
        [NonSerialized]
        Lazy<Property> versionValueProperty;

        /// <summary>
        /// Идентификатор предыдущей версии модели
        /// </summary>
        [NonSerialized]
        Lazy<Property> ancestorVersionIdProperty;

        /// <summary>
        /// Тип версии
        /// </summary>        
        [NonSerialized]
        Lazy<Property> versionTypeProperty;

        /// <summary>
        /// Идентификатор версии, слияние с которой производилось данной версией, если эта версия - результат слияния с другой версией.
        /// </summary>
        [NonSerialized]
        Lazy<Property> mergeVersionIdProperty;

        /// <summary>
        /// Создает новый экземпляр класса
        /// </summary>
        public ModelVersion()
        {
            IsInvisibleInPath = true;
        }

        /// <summary>
        /// версия модели
        /// </summary>
        public Version VersionValue
        {
            get
            {
                return GetPropertyValue<Version>(versionValueProperty);
            }
            internal set
            {
                SetPropertyValue(versionValueProperty, value);
            }
        }

        /// <summary>
        /// Тип версии
        /// </summary>
        public ModelVersionType VersionType
        {
            get
            {
                return GetPropertyValue<ModelVersionType>(versionTypeProperty);
            }
            internal set
            {
                SetPropertyValue(versionTypeProperty, value);
            }
        }

        /// <summary>
        /// Возвращает идентификатор предыдущей версии
        /// </summary>
        public Guid AncestorVersionId
        {
            get
            {
                return GetPropertyValue<Guid>(ancestorVersionIdProperty);
            }
            internal set
            {
                SetPropertyValue(ancestorVersionIdProperty, value);
            }
        }

        /// <summary>
        /// Получает версию-предшественник
        /// </summary>
        public ModelVersion AncestorVersion
        {
            get
            {
                // This searches the siblings under the same parent. It returns null when none
                // matches, and SingleOrDefault throws if two siblings carry the same id.
                return GetTypedChilds<ModelVersion>(ScanScope.InParent, v => v.Id == AncestorVersionId).SingleOrDefault();
            }
        }

        /// <summary>
        /// Возвращает идентификатор версии, слияние с которой производилось данной версией, если эта версия - результат слияния с другой версией.
        /// </summary>
        public Guid MergeVersionId
        {
            get
            {
                return GetPropertyValue<Guid>(mergeVersionIdProperty);
            }
            internal set
            {
                SetPropertyValue(mergeVersionIdProperty, value);
            }
        }

        /// <summary>
        /// Возвращает версию, с которой произведено слияние данной версии
        /// </summary>
        public ModelVersion MergeVersion
        {
            get
            {
                return GetTypedChilds<ModelVersion>(ScanScope.InParent, v => v.Id == MergeVersionId).SingleOrDefault();
            }
        }

        /// <summary>
        /// Получает операционную модель
        /// </summary>
        public Model Model
        {
            get
            {
                // Returns null when the version holds no model, a case that Validate reports.
                return GetTypedChilds<Model>(ScanScope.InCurrent).FirstOrDefault();
            }
        }

        /// <summary>
        /// Версии-преемники данной версии
        /// </summary>
        public IEnumerable<ModelVersion> DescendantVersions
        {
            get
            {
                // Successors are siblings whose AncestorVersionId points here. Every access
                // rescans the parent.
                return GetTypedChilds<ModelVersion>(ScanScope.InParent, v => Id.Equals(v.AncestorVersionId));
            }
        }

        /// <summary>
        /// Версии-преемники данной версии, созданные в результате слияния с другой версией
        /// </summary>
        public IEnumerable<ModelVersion> VersionsMergedFromCurrent
        {
            get
            {
                // These are versions that name this one as MergeVersionId. Together with
                // DescendantVersions this decides whether a version counts as terminal in
                // VersioningModel.
                return GetTypedChilds<ModelVersion>(ScanScope.InParent, v => Id.Equals(v.MergeVersionId));
            }
        }

        /// <summary>
        /// Признак первоначальной версии операционной модели
        /// </summary>
        public bool IsFirstVersion
        {
            get
            {
                // Guid.Empty in AncestorVersionId is what marks a first version. The factory makes
                // that the default, so a new version counts as first until an ancestor is
                // assigned.
                return Guid.Empty.Equals(AncestorVersionId);
            }
        }

        /// <summary>
        /// Фабрика свойства VersionValue
        /// </summary>
        /// <returns></returns>
        Property VersionValueFactory()
        {
            // Defaults are version 1.0, type WithState, and neither an ancestor nor a merge
            // source.
            return PropertyFactory("Version", new Version(1, 0));
        }

        /// <summary>
        /// Фабрика свойства AncestorVersionId
        /// </summary>
        /// <returns></returns>
        Property AncestorVersionIdFactory()
        {
            return PropertyFactory("AncestorVersionId", Guid.Empty);
        }

        /// <summary>
        /// Фабрика свойтства VersionType
        /// </summary>
        /// <returns></returns>
        Property VersionTypeFactory()
        {
            return PropertyFactory("VersionType", ModelVersionType.WithState);
        }

        /// <summary>
        /// Фабрика свойства MergeVersionId
        /// </summary>
        /// <returns></returns>
        Property MergeVersionIdFactory()
        {
            return PropertyFactory("MergeVersionId", Guid.Empty);
        }

        /// <inheritdoc />
        protected override void UpdatePropertiesCacheOverride()
        {
            base.UpdatePropertiesCacheOverride();

            // These Lazy fields are [NonSerialized], so this override is where they get their
            // values. Every property above reads and writes through them.
            versionValueProperty = new Lazy<Property>(VersionValueFactory);
            ancestorVersionIdProperty = new Lazy<Property>(AncestorVersionIdFactory);
            versionTypeProperty = new Lazy<Property>(VersionTypeFactory);
            mergeVersionIdProperty = new Lazy<Property>(MergeVersionIdFactory);
        }

        /// <inheritdoc />
        protected override void Validate(List<MetadataValidationException> exList)
        {
            base.Validate(exList);

            //Внутренность версии - только модельки
            if (GetTypedChilds<Model>(ScanScope.InCurrent).Count() != 1)
                exList.Add(new MetadataValidationException(this, "Версия модели должна содержать единственный вложенный элемент модели."));

            // Only a target version is barred from having successors. The single-model rule above
            // applies to every version type.
            int descendantsCount = DescendantVersions.Count();
            if (descendantsCount > 0 && VersionType == ModelVersionType.Target)
                exList.Add(new MetadataValidationException(this, "Версия модели, помеченная как целевая, не должна иметь версий-преемников."));
        }
    }
}
