using System;
using LorreNor.Shared;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
    /// <summary>
    /// Контекст ленты.
    /// </summary>
    public class RibbonVisualizationContext : VisualizationElementBase
    {
        /// <summary>
        /// Менеджер ленты.
        /// </summary>
        private ITypedDataContextItem<object> toolBarManagerItem;

        /// <summary>
        /// Инициализация нового экземпляра класса <see cref="RibbonVisualizationContext"/>.
        /// </summary>
        /// <param name="owner">Контроллер окна.</param>
        public RibbonVisualizationContext(PresentationContext owner)
            : this(owner, Guid.NewGuid().ToString())
        {
        }

        /// <summary>
        /// Инициализация нового экземпляра класса <see cref="RibbonVisualizationContext"/>.
        /// </summary>
        /// <param name="owner">Контроллер окна.</param>
        /// <param name="visualizationItemName">Имя контейнера данных о подсистеме.</param>
        public RibbonVisualizationContext(PresentationContext owner, string visualizationItemName)
            : base(owner, "InfragisticRibonProvider", visualizationItemName)
        {
        }

        /// <summary>
        /// Инициализировать свойства контекста.
        /// </summary>
        protected override void Initialize()
        {
            // The base initialisation runs first, so InternalContext is available before the item
            // is added to it.
            base.Initialize();

            // The item is created in Initialize rather than in the constructor, so ToolBarManager
            // can be used only after the base class has called Initialize; until then the field is
            // null and access throws.
            toolBarManagerItem = new ValidatableDataContextItem<object>("ToolBarManager");
            InternalContext.Add(toolBarManagerItem);
        }

        /// <summary>
        /// Менеджер ленты.
        /// </summary>
        public virtual object ToolBarManager
        {
            // The value is read from and written to the context item, so it is visible through the
            // data context under the name ToolBarManager.
            get { return toolBarManagerItem.ContextItemValue; }
            set { toolBarManagerItem.ContextItemValue = value; }
        }
    }
}
