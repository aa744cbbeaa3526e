using System;
using System.Collections.Generic;
using System.Linq;

namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Базовый класс для промежуточных элементов модели
    /// </summary>
    [System.Serializable]
    public class StepBase : ModelElement, IStepIntegrationInfo
    {
        /// <summary>
        /// Признак вида обработки шага – автоматическая/интерактивная
        /// </summary>
        [NonSerialized]
        Lazy<Property> servicingTypeProperty;
        /// <summary>
        /// признак автоматического выполнения вложенной цепочки  - не передавать работу картриджу/картам
        /// </summary>
        public ServicingType ServicingType
        {
            get
            {
                return GetPropertyValue<ServicingType>(servicingTypeProperty);
            }

            internal set
            {
                SetPropertyValue(servicingTypeProperty, value);
            }
        }
        /// <summary>
        /// Описания переходов, описывающие типы сообщений, передаваемых на вход и выход шага
        /// </summary>
        public IEnumerable<MessageType> MessageTypeList { get { return GetTypedChilds<MessageType>(ScanScope.InCurrent); } }
        /// <summary>
        /// Возвращает входные порты шага
        /// </summary>
        public IEnumerable<InPort> InPortList { get { return GetTypedChilds<InPort>(ScanScope.InCurrent); } }
        /// <summary>
        /// Возвращает выходные порты шага        
        /// </summary>
        public IEnumerable<OutPort> OutPortList { get { return GetTypedChilds<OutPort>(ScanScope.InCurrent); } }
        /// <summary>
        /// Возвращает входные и выходные порты на границе вложенного ЖЦ
        /// </summary>
        public IEnumerable<Port> BorderPortList { get { return GetTypedChilds<Port>(ScanScope.InCurrent); } }
        /// <summary>
        /// Связи входного и выходных портов текущего шага
        /// </summary>
        public IEnumerable<PortBinding> BindingList { get { return GetTypedChilds<PortBinding>(ScanScope.InCurrent); } }

        /// <summary>
        /// Вложенные шаги
        /// </summary>
        public IEnumerable<IStepIntegrationInfo> StepList { get { return GetTypedChilds<IStepIntegrationInfo>(ScanScope.InCurrent); } }

        /// <inheritdoc />
        MetadataElement IStepIntegrationInfo.ThisElement { get { return this; } }

        /// <summary>
        /// Фабрика свойства ServicingType
        /// </summary>
        /// <returns></returns>
        Property ServicingTypeFactory()
        {
            // A step whose ServicingType was never set reports AutomaticServicing.
            return PropertyFactory("ServicingType", ServicingType.AutomaticServicing);
        }

        /// <inheritdoc />
        protected override void UpdatePropertiesCacheOverride()
        {
            base.UpdatePropertiesCacheOverride();

            // These Lazy fields are [NonSerialized], so this override is where they get their
            // values, and ServicingType reads and writes go through them. The base override runs
            // first so the inherited caches exist before this one.
            servicingTypeProperty = new Lazy<Property>(ServicingTypeFactory);
        }

        /// <inheritdoc/>
        internal override void Merge(MetadataElement element)
        {
            // Merging is only defined between steps. Any other element is rejected before policies
            // or children are touched.
            var step = element as StepBase;
            if (step == null)
            {
                throw new ArgumentException("Слияние шагов с другими элементами не поддерживается.");
            }

            MergePolicies(element.InternalPolicies);

            // мемберы шагов на сегодняшний день кардинально отличаются друг от друга:
            // они могут содержать шаги, и непонятно куда их добалять.
            IEnumerable<MetadataElement> otherMembers = element.InternalChildren.Where(c => !(c is MessageType));
            // Everything except message types is merged as is. Message types are matched by name
            // below, so a type both steps share is not added twice.
            MergeChildren(otherMembers);

            MessageType[] myMessageTypes = MessageTypeList.ToArray();
            List<MessageType> theirMessageTypes = step.MessageTypeList.ToList();

            // Формируем список Найден=>Использовать
            Dictionary<Guid, Guid> replacements = new Dictionary<Guid, Guid>();

            // Each of this step's types is matched against the other step's types by name,
            // ignoring case. A matched type is removed from the incoming list, so each incoming
            // type pairs at most once and replacements.Add never sees the same key twice. When the
            // ids differ, references to the incoming id are redirected to ours: theirs 'Order'
            // with id B and ours 'ORDER' with id A gives B→A.
            foreach (MessageType myType in myMessageTypes)
            {
                MessageType existing = theirMessageTypes
                    .FirstOrDefault(t => string.Equals(t.Name, myType.Name, StringComparison.OrdinalIgnoreCase));

                if (existing == null)
                {
                    continue;
                }

                if (!existing.Id.Equals(myType.Id))
                {
                    replacements.Add(existing.Id, myType.Id);
                }
                theirMessageTypes.Remove(existing);
            }

            // переносим все сообщения, за исключением тех что уже были
            InternalChildren.AddRange(theirMessageTypes);

            // When nothing matched, or every match already had the same id, no reference needs
            // rewriting.
            if (replacements.Count < 1)
            {
                return;
            }

            // Проходимся по всем элементам в поиске ссылок на сообщения
            // и заменяем те ссылки, идентификаторы которых указаны в списке замен
            IEnumerable<Connector> connectors = GetTypedChilds<Connector>(ScanScope.InCurrent | ScanScope.InDescendant);

            foreach (Connector connector in connectors)
            {
                Guid newTypeid;
                if (!replacements.TryGetValue(connector.MessageTypeId, out newTypeid))
                {
                    continue;
                }

                connector.MessageTypeId = newTypeid;
            }

            IEnumerable<Port> ports = GetTypedChilds<Port>(ScanScope.InCurrent | ScanScope.InDescendant);

            foreach (Port port in ports)
            {
                Guid newTypeid;
                if (!replacements.TryGetValue(port.MessageTypeId, out newTypeid))
                {
                    continue;
                }

                port.MessageTypeId = newTypeid;
            }
        }

        /// <inheritdoc />
        protected override void Validate(List<MetadataValidationException> exList)
        {
            base.Validate(exList);
        }
    }
}
