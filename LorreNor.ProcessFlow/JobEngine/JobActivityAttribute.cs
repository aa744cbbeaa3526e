namespace LorreNor.ProcessFlow.JobEngine
{
    using System;
    using LorreNor.Catalog;

    /// <summary>
    /// Атрибут, который определяет класс в качестве активности automation job, который будет зарегистрирован в
    /// службе каталогов.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class JobActivityAttribute : LogicalCatalogTypeAttribute
    {        
        /// <summary>
        /// Every property is optional, is set by named arguments where the attribute is applied,
        /// and is not checked here; unset ones stay null. With Inherited = false, a subclass is not
        /// marked by its base class's attribute.
        /// </summary>
        public JobActivityAttribute()
            : base(false)
        {
        }

        /// <summary>
        /// Идентификатор.
        /// Используется только для генерации описания профиля.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Отображаемое имя на русском языке.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Описание.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Версия.
        /// Используется только для генерации описания профиля.
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// Имя производителя.
        /// Используется только для генерации описания профиля.
        /// </summary>
        public string VendorName { get; set; }
        /// <summary>
        /// Адрес профиля.
        /// Используется только для генерации описания профиля.
        /// </summary>
        public string ProfileDefinitionAddress { get; set; }        
    }
}
