using System;
using System.Collections.Generic;
using System.Linq;

namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Корневой элемент версионной модели
    /// </summary>
    [Serializable]
    public sealed class VersioningModel : MetadataElement
    {
        /// <summary>
        /// Создает новый экземпляр класса
        /// </summary>
        public VersioningModel()
        {
            IsInvisibleInPath = true;
        }

        /// <summary>
        /// Возвращает первую версию операционной модели
        /// </summary>
        public ModelVersion FirstVersion
        {
            get
            {
                // Returns null if no version is first. If there are several, Validate reports it
                // and this returns whichever is found first.
                return GetTypedChilds<ModelVersion>(ScanScope.InCurrent, x => x.IsFirstVersion).FirstOrDefault();
            }
        }

        /// <summary>
        /// Возвращает последнюю версию операционной модели
        /// </summary>
        public ModelVersion LastVersion
        {
            get
            {
                // Single throws unless exactly one terminal version exists, for example when two
                // branches are still unmerged.
                return LastVersions.Single();
            }
        }

        /// <summary>
        /// Возвращает все последние версии в модели - у ветви истории модели есть только одна такая версия, но у модели их может быть несколько.
        /// </summary>
        public IEnumerable<ModelVersion> LastVersions
        {
            get
            {
                // A version is terminal when no version names it as its ancestor or as its merge
                // source.
                return GetTypedChilds<ModelVersion>(ScanScope.InCurrent, x => !x.DescendantVersions.Any() && !x.VersionsMergedFromCurrent.Any());
            }
        }

        /// <summary>
        /// Версия, помеченная как целевая
        /// </summary>
        public ModelVersion TargetVersion
        {
            get
            {
                // Only the first Target version found is returned. ModelVersion.Validate forbids a
                // target from having successors.
                return GetTypedChilds<ModelVersion>(ScanScope.InCurrent, x => x.VersionType == ModelVersionType.Target).FirstOrDefault();
            }
        }

        /// <summary>
        /// Все версии
        /// </summary>
        public IEnumerable<ModelVersion> AllVersions
        {
            get
            {
                return GetTypedChilds<ModelVersion>(ScanScope.InCurrent);
            }
        }

        /// <summary>
        /// Возвращает версию модели, помеченную как целевая
        /// </summary>
        public Version TargetVersionValue
        {
            get
            {
                return TargetVersion == null ? null : TargetVersion.VersionValue;
            }
        }

        /// <inheritdoc />
        protected override void Validate(List<MetadataValidationException> exList)
        {
            base.Validate(exList);

            List<ModelVersion> allVersions = AllVersions.ToList();

            if (allVersions.Count == 0)
            {
                exList.Add(new MetadataValidationException(this, "Версионная операционная модель должна содержать минимум одну версию. Модели без версий недопустимы."));
            }

            // An empty model fails this check too, so it reports both messages. Without exactly
            // one start, the walk below has no root, hence the early return.
            if (allVersions.Count(v => v.IsFirstVersion) != 1)
            {
                exList.Add(new MetadataValidationException(this, "Версионная операционная модель должна содержать единственную начальную версию."));
                return;
            }

            // проходим по всем версиям начиная с первой (FirstVersion),
            // если в ходе прохода останутся версии, мы сможем определить что мы не смогли до них дойти
            // значит версионная модель не консистентная
            // также надо проверять что ветви слились
            List<ModelVersion> forNextVersionCheck = new List<ModelVersion> { FirstVersion };

            // This is a breadth-first walk over ancestor links. Each round removes the current
            // level from allVersions and moves on to its successors. Merge links are not followed,
            // so every version has to be reachable through ancestor links alone.
            while (allVersions.Count > 0)
            {
                List<ModelVersion> descendants = new List<ModelVersion>();

                foreach (ModelVersion current in forNextVersionCheck)
                {
                    descendants.AddRange(current.DescendantVersions);

                    // Remove does nothing for a version already removed, so a version reached
                    // twice does no harm.
                    allVersions.Remove(current);
                }

                // Versions still left when there are no more successors to visit cannot be reached
                // from FirstVersion.
                if (allVersions.Count != 0 && descendants.Count == 0)
                {
                    exList.Add(new MetadataValidationException(this, "Версии, входящие в состав версионной операционной модели должны быть связанными отношениями [Предок-Преемник]."));
                    return;
                }

                forNextVersionCheck = descendants;
            }

            // получим все mergeVersion
            Guid[] versionMergeIds = AllVersions.Where(mv => !Guid.Empty.Equals(mv.MergeVersionId)).Select(mv => mv.MergeVersionId).ToArray();
            // идентификаторы всех версий операционной модели
            Guid[] modelVersionIds = AllVersions.Select(mv => mv.Id).ToArray();
            // проверим - нет ли ссылающихся версий, не входящих в состав операционной модели
            Guid[] invalidMergeVersionIds = versionMergeIds.Except(modelVersionIds).ToArray();
            if (invalidMergeVersionIds.Length != 0)
            {
                exList.Add(new MetadataValidationException(this, $"В версионной операционной модели присутствуют ссылки на версии, не входящие в ее состав: {string.Join(", ", invalidMergeVersionIds.Select(id => $"[{id}]"))}"));
            }

            // проверим, не осталось ли непривязанных оконечных версий- это версии, у которых либо нет DescendantVersions,
            // либо нет VersionMerges
            // таких версий не должно быть больше 1-й
            ModelVersion[] terminalVersions = AllVersions.Where(mv => !mv.DescendantVersions.Any() && !mv.VersionsMergedFromCurrent.Any()).ToArray();
            // Two unmerged branches A→B and A→C leave B and C terminal, and each gets its own
            // error. A version D with ancestor B and merge source C makes D the only terminal
            // version.
            if (terminalVersions.Length > 1)
            {
                exList.AddRange(terminalVersions.Select(version => new MetadataValidationException(version, "Версия является не единственной оконечной версией версионной операционной модели. Необходимо выполнить процедуру слияния версий.")));
            }
        }
    }
}
