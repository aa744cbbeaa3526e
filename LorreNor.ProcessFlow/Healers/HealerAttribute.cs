namespace LorreNor.ProcessFlow.Healers
{
    using System;
    using LorreNor.Catalog;

    /// <summary>
    /// Атрибут, определяющий класс как healer, зарегистрированный в службе каталогов.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class HealerAttribute : LogicalCatalogTypeAttribute
    {
        /// <summary>
        /// Требуемый конструктор атрибута.
        /// </summary>
        /// <param name="userFriendlyName">
        /// Отображаемое имя на русском языке.
        /// </param>
        /// <param name="description">
        /// Описание.
        /// </param>
        public HealerAttribute(string userFriendlyName, string description)
            : base(false)
        {
            // The display name and description are required and cannot change after construction.
            // Name is optional and stays null unless given as a named argument.
            if (String.IsNullOrWhiteSpace(userFriendlyName))
                throw new ArgumentException("ufName is null or whitespace.", "userFriendlyName");
            if (String.IsNullOrWhiteSpace(description))
                throw new ArgumentException("description is null or whitespace.", "description");

            UfName = userFriendlyName;
            Description = description;
        }

        /// <summary>
        /// Внутреннее имя. 
        /// </summary>
        public String Name { get; set; }        

        /// <summary>
        /// Отображаемое имя на русском языке.
        /// </summary>
        public String UfName { get; private set; }

        /// <summary>
        /// Описание.
        /// </summary>
        public String Description { get; private set; }
    }
}
