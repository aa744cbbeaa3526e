using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xaml;

namespace LorreNor.ProcessFlow.Serialization
{
    /// <summary>
    /// Сериализационный элемент операционной модели
    /// </summary>
    [Serializable]
    public sealed class Element : Dictionary<Guid, Element>, IAttachedPropertyStore
    {
        #region fields

        /// <summary>
        /// Присоединенные свойства элемента.
        /// </summary>
        readonly IDictionary<AttachableMemberIdentifier, object> attachedProperties = new Dictionary<AttachableMemberIdentifier, object>();

        #endregion

        #region ctor

        /// <summary>
        /// Инициализирует новый экземпляр класса Element
        /// </summary>        
        public Element()
        {
            // Every constructor leaves Properties and Policies non-null.
            Properties = new Dictionary<string, object>();
            Policies = new PolicyCollection();
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса Element, для исходного элемента, определяя тип
        /// как тип исходного элемента.
        /// </summary>
        public Element(object element, IDictionary<Guid, Element> children) : base(children)
        {
            // base(children) has already copied the children, and it throws on null children
            // before this check runs.
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            // ToString gives the namespace-qualified name without the assembly. DeserializeTarget
            // later passes this name to Type.GetType.
            Type = element.GetType().ToString();
            Properties = new Dictionary<string, object>();
            Policies = new PolicyCollection();
        }

        /// <summary>
        /// Создает новый экземпляр класса Element с указанными дочерними элементами и пустым типом.
        /// </summary>        
        public Element(IDictionary<Guid, Element> children) : base(children)
        {
            Properties = new Dictionary<string, object>();
            Policies = new PolicyCollection();
            Type = string.Empty;
        }
        #endregion

        #region public methods

        /// <summary>
        /// Возвращает имя типа объекта, сериализованного в данном элементе.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Свойства элемента операционной модели
        /// </summary>
        [DefaultValue(null)]
        public Dictionary<string, object> Properties { get; set; }

        /// <summary>
        /// Политики операционной модели элемента
        /// </summary>
        [DefaultValue(null)]
        public PolicyCollection Policies { get; set; }

        /// <summary>
        /// Восстанавливает целевой объект
        /// </summary>
        /// <returns></returns>
        public ISupportsSerialization DeserializeTarget()
        {
            // Without an assembly name, Type.GetType looks only in the calling assembly and
            // mscorlib. The stored name must resolve there, or this throws.
            Type targetType = System.Type.GetType(Type);

            if (targetType == null)
                throw new InvalidOperationException($"Невозможно выполнить восстановление элемента из сериализационного: не удалось создать тип [{Type}]");

            // The type needs a public parameterless constructor and must implement
            // ISupportsSerialization. Otherwise 'as' yields null and this throws.
            var result = Activator.CreateInstance(targetType) as ISupportsSerialization;
            if (result == null)
                throw new InvalidOperationException($"Невозможно выполнить восстановление элемента из сериализационного: не удалось создать экземпляр для типа [{Type}]");

            // The new instance fills itself from this element before it is returned.
            result.ImposeFromSerializationElement(this);
            return result;
        }

        #endregion

        #region IAttachedPropertyStore

        void IAttachedPropertyStore.CopyPropertiesTo(KeyValuePair<AttachableMemberIdentifier, object>[] array, int index)
        {
            // Throws if the array has too little room from index onward.
            attachedProperties.CopyTo(array, index);
        }

        int IAttachedPropertyStore.PropertyCount => attachedProperties.Count;

        bool IAttachedPropertyStore.RemoveProperty(AttachableMemberIdentifier member)
        {
            return attachedProperties.Remove(member);
        }

        void IAttachedPropertyStore.SetProperty(AttachableMemberIdentifier member, object value)
        {
            // Setting a member again overwrites its earlier value.
            attachedProperties[member] = value;
        }

        bool IAttachedPropertyStore.TryGetProperty(AttachableMemberIdentifier member, out object value)
        {
            return attachedProperties.TryGetValue(member, out value);
        }

        #endregion
    }
}
