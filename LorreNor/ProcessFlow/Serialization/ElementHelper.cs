using System;
using System.Collections.Generic;

namespace LorreNor.ProcessFlow.Serialization
{
    /// <summary>
    /// Приведение сериализационного элемента к хранимому виду и обратно.
    /// Пустые свойства и политики не записываются (у <see cref="Element.Properties"/> и
    /// <see cref="Element.Policies"/> значение по умолчанию null) и восстанавливаются пустыми при чтении.
    /// </summary>
    public static class ElementHelper
    {
        /// <summary>
        /// Заменяет пустые коллекции элемента на null.
        /// </summary>
        public static Element PrepareForSerialization(Element element)
        {
            if (element == null) throw new ArgumentNullException("element");

            if (element.Properties != null && element.Properties.Count == 0)
                element.Properties = null;
            if (element.Policies != null && element.Policies.Count == 0)
                element.Policies = null;

            return element;
        }

        /// <summary>
        /// Возвращает элемент, у которого коллекции свойств и политик не равны null.
        /// </summary>
        public static Element GetSafeElement(Element element)
        {
            if (element == null) throw new ArgumentNullException("element");

            if (element.Properties == null)
                element.Properties = new Dictionary<string, object>();
            if (element.Policies == null)
                element.Policies = new PolicyCollection();

            return element;
        }
    }
}
