namespace LorreNor.GenericPlatform
{
    using System;
    using System.Diagnostics;
    using LorreNor.Catalog;
    using LorreNor.Catalog.Units;

    /// <summary>
    /// Описывает компонент управления(панель) в коллекции <see cref="GenericControlCollection"/>.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{Name}: [{UnitAddress}] ({MasterTypeName})")]
    internal abstract class GenericControlMetadata
    {
        /// <summary>
        /// Имя ViewModel
        /// </summary>
        private readonly string modelTypeName;

        /// <summary>
        /// Имя контекста
        /// </summary>
        private readonly string contextTypeName;

        /// <summary>
        /// Описание
        /// </summary>
        private readonly string description;

        /// <summary>
        /// Имя исполнительного модуля
        /// </summary>
        private readonly string name;

        /// <summary>
        /// Адрес элемента каталога
        /// </summary>
        private readonly string unitAddress;

        /// <summary>
        /// Имя типа исполнительного модуля (основнного)
        /// </summary>
        private readonly string masterTypeName;

        /// <summary>
        /// Дескриптор исполнительного модуля
        /// </summary>
        private readonly IUnitDescriptor unitDescriptor;

        /// <summary>
        /// тип исполнительного модуля (основнного)
        /// </summary>
        private readonly Type masterType;

        /// <summary>
        /// Тип ViewModel
        /// </summary>
        private readonly Type modelType;

        /// <summary>
        /// Тип контекста
        /// </summary>
        private readonly Type contextType;

        /// <summary>
        /// The strings come from the catalog properties; the names may be null when those
        /// properties were not indexed.
        /// </summary>
        internal GenericControlMetadata(
            string name,
            string unitAddress,
            string masterTypeName,
            string modelTypeName,
            string contextTypeName,
            string description,
            IUnitDescriptor unitDescriptor)
        {
            this.name = name;
            this.unitAddress = unitAddress;
            this.masterTypeName = masterTypeName;
            this.modelTypeName = modelTypeName;
            this.contextTypeName = contextTypeName;
            this.description = description;
            this.unitDescriptor = unitDescriptor;
            // Types are resolved once, here, from assembly-qualified names. A null or empty name
            // gives a null type. Type.GetType also returns null, without throwing, when the type
            // cannot be found, so the *Type properties can be null while the *TypeName properties
            // still hold text.
            masterType = string.IsNullOrEmpty(masterTypeName) ? null : Type.GetType(masterTypeName);
            modelType = string.IsNullOrEmpty(modelTypeName) ? null : Type.GetType(modelTypeName);
            contextType = string.IsNullOrEmpty(contextTypeName) ? null : Type.GetType(contextTypeName);
        }

        /// <summary>
        /// Имя исполнительного модуля
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Описание исполнительного модуля
        /// </summary>
        public string Description
        {
            get
            {
                return this.description;
            }
        }

        /// <summary>
        /// Тип последнего контекста
        /// </summary>
        public Type ContextType
        {
            get
            {
                return this.contextType;
            }
        }

        /// <summary>
        /// Адрес элемента каталога
        /// </summary>
        public string UnitAddress
        {
            get
            {
                return this.unitAddress;
            }
        }

        /// <summary>
        /// Тип исполнительного модуля (основнного)
        /// </summary>
        internal Type MasterType
        {
            get
            {
                return this.masterType;
            }
        }

        /// <summary>
        /// Тип ViewModel
        /// </summary>
        internal Type ModelType
        {
            get
            {
                return this.modelType;
            }
        }

        /// <summary>
        /// Дескриптор исполнительного модуля
        /// </summary>
        internal IUnitDescriptor UnitDescriptor
        {
            get
            {
                return this.unitDescriptor;
            }
        }

        /// <summary>
        /// Свойство имя типа модели
        /// </summary>
        internal string ModelTypeName
        {
            get
            {
                return this.modelTypeName;
            }
        }

        /// <summary>
        /// Свойство имя типа контекста
        /// </summary>
        internal string ContextTypeName
        {
            get
            {
                return this.contextTypeName;
            }
        }

        /// <summary>
        /// Свойство имя типа (основного)
        /// </summary>
        internal string MasterTypeName
        {
            get
            {
                return this.masterTypeName;
            }
        }
    }
}
