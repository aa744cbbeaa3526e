using System;

namespace LorreNor.Templates
{
    /// <summary>
    /// Элемент заказа для движка шаблонов. <para />
    /// От этого типа необходимо наследоваться для формирования заказов.
    /// </summary>
    public abstract class TemplateEngineOrderItem
    {
        /// <summary>
        /// Items start required and unnumbered; Index -1 means not yet placed in a composite order.
        /// </summary>
        protected TemplateEngineOrderItem()
        {
            Required = true;
            Index = -1;
        }

        public bool Required { get; set; }

        /// <summary>
        /// Свойство отвечающее за результат устполнения операции.
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Порядковый индекс элемента заказа.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Коллекция сообщений для отправки.
        /// </summary>
        public ExecutionResultMessage[] ExecutionResultMessages { get; set; }
    }

}
