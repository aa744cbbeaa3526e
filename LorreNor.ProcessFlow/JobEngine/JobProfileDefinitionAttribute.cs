namespace LorreNor.ProcessFlow.JobEngine
{
    using System;
    using LorreNor.Catalog;

    /// <summary>
    /// Атрибут, который определяет экземпляр профиля как profile описания automation job, который будет зарегистрирован в
    /// качестве параметра профиля.
    /// </summary>
    /// <remarks>
    /// Профиль может быть представлен классом с одним атрибутом profile и многими атрибутами параметров <see
    /// cref="JobParameterDefinitionAttribute"/>.    
    /// </remarks>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class JobProfileDefinitionAttribute : LogicalCatalogTypeAttribute
    {        
        /// <summary>
        /// All properties are optional named arguments and are not checked here, so unset ones stay
        /// null. With Inherited = false, a derived profile class must carry its own attribute; its
        /// parameters are described by JobParameterDefinitionAttribute.
        /// </summary>
        public JobProfileDefinitionAttribute()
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
    }
}
