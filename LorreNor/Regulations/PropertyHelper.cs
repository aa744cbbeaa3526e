/*
 * Builds named Property objects; a null, empty or whitespace-only name raises
 * ArgumentNullException before anything is created.
 */
namespace LorreNor.Regulations
{
    using System;
   
    public static class PropertyHelper
    {
        /// <summary>
        /// Создаёт экземпляр класса Property.
        /// </summary>
        public static Property CreateProperty<TProperty>(string name, TProperty value)
        {
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentNullException("name");

            return new Property { Name = name, Value = value };
        }
    }
}
