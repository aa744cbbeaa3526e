/*
 * Describes one activity of a regulation: its rule child, an optional flag, start and end event
 * ids, a duration and a collection of property metadata. Each scalar setting lives in a Property
 * built on first use by a factory method with a default value, and UpdatePropertiesCacheOverride
 * creates those Lazy wrappers, so it has to run before any getter or setter touches them.
 * Activities are linked only through event ids: following activities are siblings whose start
 * event equals this activity's end event, and previous ones are matched the other way round. Merge
 * combines property metadata with another activity, and Validate reports problems into a shared
 * list instead of throwing.
 */
namespace LorreNor.Regulations
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// Предоставляет метаданные о работе, содержащИмся в регламенте.
    /// </summary>
    [Serializable]
    public sealed class ActivityElement : RegulationElement
    {
        /// <summary>
        /// Правило работы регламента.
        /// </summary>
        public RuleElement RuleElement
        {
            // Passes RuleElementFactory so that a new RuleElement can be supplied when no single
            // RuleElement child is available.
            get { return GetOrCreateSingleTypedChild(RuleElementFactory); }
            
            internal set { SetSingleTypedChild(value); }
        }

        /// <summary>
        /// Мета-свойство необязательности работы.
        /// </summary>
        [NonSerialized]
        private System.Lazy<Property> isOptionalProperty;

        /// <summary>
        /// Признак необязательности работы.
        /// </summary>
        public bool IsOptional
        {
            // The first read forces the Lazy, so IsOptionalFactory runs and supplies false as the
            // default value.
            get { return GetPropertyValue<bool>(isOptionalProperty); }

            internal set { SetPropertyValue(isOptionalProperty, value); }
        }

        /// <summary>
        /// Мета-свойство идентификатора событий, по которому будет начинаться работа.
        /// </summary>
        [NonSerialized]
        private System.Lazy<Property> fromEventIdProperty;

        /// <summary>
        /// Идентификатор события, по которому будет начинаться работа.
        /// </summary>
        public Guid FromEventId
        {
            // IsOptionalFactory's counterpart here supplies Guid.Empty, which Validate rejects, so
            // every valid activity must have this id assigned.
            get { return GetPropertyValue<Guid>(fromEventIdProperty); }

            internal set { SetPropertyValue(fromEventIdProperty, value); }
        }

        /// <summary>
        /// Мета-свойство идентификатора событий, по которому будет заканчиваться работа.
        /// </summary>
        [NonSerialized]
        private System.Lazy<Property> toEventIdProperty;

        /// <summary>
        /// Идентификатор события, по которому будет заканчиваться работа.
        /// </summary>
        public Guid ToEventId
        {
            get { return GetPropertyValue<Guid>(toEventIdProperty); }

            internal set { SetPropertyValue(toEventIdProperty, value); }
        }

        /// <summary>
        /// Мета-свойство метаданных свойств работы.
        /// </summary>
        [NonSerialized]
        private System.Lazy<Property> regulationPropertiesProperty;

        /// <summary>
        /// Длительность работы регламента.
        /// </summary>
        public TimeSpan Duration
        {
            // Backed by durationProperty, which is declared below but created together with the
            // other wrappers in UpdatePropertiesCacheOverride; the default is four hours.
            get { return GetPropertyValue<TimeSpan>(durationProperty); }

            internal set { SetPropertyValue(durationProperty, value); }
        }

        /// <summary>
        /// Мета-свойство длительности работы.
        /// </summary>
        [NonSerialized]
        private System.Lazy<Property> durationProperty;

        /// <summary>
        /// Работы, следующие за данной работой.
        /// </summary>
        public IEnumerable<ActivityElement> FollowingActivities
        {
            get 
            {
                // Searches the parent's children: if this activity has ToEventId X, every sibling
                // activity with FromEventId X is returned.
                return GetTypedChilds<ActivityElement>(ScanScope.InParent, e => e.FromEventId == ToEventId);
            }
        }

        /// <summary>
        /// Работы, предшествующие данной работе.
        /// </summary>
        public IEnumerable<ActivityElement> PreviousActivities
        {
            get
            {
                // Mirror of FollowingActivities: siblings whose ToEventId equals this activity's
                // FromEventId.
                return GetTypedChilds<ActivityElement>(ScanScope.InParent, e => e.ToEventId == FromEventId);
            }
        }

        /// <summary>
        /// Свойства работы.
        /// </summary>
        public IDictionary<string, RegulationPropertyMetadata> RegulationProperties
        {
            // Returns the dictionary view of the same collection object that
            // InternalRegulationProperties exposes.
            get { return GetPropertyValue<RegulationPropertyMetadataCollection>(regulationPropertiesProperty).InternalDictionary; }
        }

        internal RegulationPropertyMetadataCollection InternalRegulationProperties
        {
            get { return GetPropertyValue<RegulationPropertyMetadataCollection>(regulationPropertiesProperty); }
        }

        private static RuleElement RuleElementFactory()
        {
            return new RuleElement();
        }
        
        private Property IsOptionalFactory()
        {
            return PropertyFactory("IsOptional", false);
        }

        private Property FromEventIdFactory()
        {
            return PropertyFactory("FromEventId", Guid.Empty);
        }

        private Property ToEventIdFactory()
        {
            return PropertyFactory("ToEventId", Guid.Empty);
        }

        private Property RegulationPropertiesFactory()
        {
            // Each call creates a fresh collection, so every activity starts with its own metadata
            // collection rather than a shared one.
            return PropertyFactory("RegulationProperties", new RegulationPropertyMetadataCollection());
        }

        private Property DurationFactory()
        {
            return PropertyFactory("Duration", TimeSpan.FromHours(4));
        }

        /// <summary>
        /// The five wrapper fields are NonSerialized, so after binary deserialization they are null
        /// until this method recreates them.
        /// </summary>
        protected override void UpdatePropertiesCacheOverride()
        {
            // The base cache is rebuilt first, before this class adds its own wrappers.
            base.UpdatePropertiesCacheOverride();

            isOptionalProperty = new Lazy<Property>(IsOptionalFactory);
            fromEventIdProperty = new Lazy<Property>(FromEventIdFactory);
            toEventIdProperty = new Lazy<Property>(ToEventIdFactory);
            regulationPropertiesProperty = new Lazy<Property>(RegulationPropertiesFactory);
            durationProperty = new Lazy<Property>(DurationFactory);
        }

        internal override void Merge(MetadataElement element)
        {
            // Only another ActivityElement can be merged; any other element type raises
            // ArgumentException before any state changes.
            var activity = element as ActivityElement;
            if (activity == null)
                throw new ArgumentException("Слияние активностей с другими элементами не поддерживается.");

            base.Merge(element);

            // Passes this activity's collection first and the other activity's collection second.
            MergeRegulationProperties(InternalRegulationProperties, activity.InternalRegulationProperties);
        }

        /// <summary>
        /// Appends every failed check to exList instead of stopping at the first, so one call
        /// reports all problems at once.
        /// </summary>
        protected override void Validate(List<RegulationValidationException> exList)
        {
            base.Validate(exList);

            if (RuleElement == null)
                exList.Add(new RegulationValidationException(this, "Поле [RuleElement] должно быть инициализировано."));

            // Zero and negative durations are both rejected; the four-hour default passes.
            if (Duration <= TimeSpan.Zero)
                exList.Add(new RegulationValidationException(this, "Значение поля [Duration] должно быть больше нуля."));

            if (FromEventId == Guid.Empty)
                exList.Add(new RegulationValidationException(this, string.Format("Не задан идентификатор начального события работы. Идентификатор [{0}] недопустим.", FromEventId)));

            if (ToEventId == Guid.Empty)
                exList.Add(new RegulationValidationException(this, string.Format("Не задан идентификатор конечного события работы. Идентификатор [{0}] недопустим.", ToEventId)));

            // Names are compared ignoring case under the current culture: two properties named
            // "Speed" and "speed" give one distinct name against a count of 2, so an error is
            // added.
            if (InternalRegulationProperties.Select(p => p.Name).Distinct(StringComparer.CurrentCultureIgnoreCase).Count() != InternalRegulationProperties.Count)
                exList.Add(new RegulationValidationException(this, "Заданы свойства работы регламента с одинаковыми именами. Свойства работы регламента должны иметь различные имена."));
        }
    }
}
