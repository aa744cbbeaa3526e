namespace LorreNor.GenericPlatform
{
    using LorreNor.Shared;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.Services;


    /// <summary>
    /// Представляет собой группу work item'ов, необходимых для обеспечения работы единого клиента.
    /// </summary>
    sealed class GenericPlatformWorkItems
    {
        /// <summary>
        /// The four work items are fixed at construction and never replaced.
        /// </summary>
        readonly WorkItem masterRootWorkItem;
        readonly WorkItem subsystemWorkItem;
        readonly WorkItem publicWorkItem;
        readonly WorkItem privateWorkItem;


        /// <summary>
        /// Инициализирует экземпляр класса.
        /// </summary>
        /// <param name="masterRootWorkItem">Work item верхнего уровня.</param>
        /// <param name="subsystemWorkItem">Work item подсистемы.</param>
        /// <param name="publicWorkItem">Публичный work item сборки.</param>
        /// <param name="privateWorkItem">Приватный work item сборки.</param>
        public GenericPlatformWorkItems(WorkItem masterRootWorkItem, WorkItem subsystemWorkItem, WorkItem privateWorkItem, WorkItem publicWorkItem)
        {
            // The constructor takes privateWorkItem before publicWorkItem, so callers must pass
            // them in that order.
            this.masterRootWorkItem = masterRootWorkItem;
            this.subsystemWorkItem = subsystemWorkItem;
            this.publicWorkItem = publicWorkItem;
            this.privateWorkItem = privateWorkItem;
        }


        /// <summary>
        /// Позволяет получить work item подсистемы.
        /// </summary>
        public WorkItem SubsystemWorkItem
        {
            get
            {
                return this.subsystemWorkItem;
            }
        }

        /// <summary>
        /// Позволяет получить публичный work item сборки.
        /// </summary>
        public WorkItem PublicWorkItem
        {
            get
            {
                return this.publicWorkItem;
            }
        }

        /// <summary>
        /// Позволяет получить приватный work item сборки.
        /// </summary>
        public WorkItem PrivateWorkItem
        {
            get
            {
                return this.privateWorkItem;
            }
        }

        /// <summary>
        /// Позволяет получить work item верхнего уровня.
        /// </summary>
        public WorkItem MasterRootWorkItem
        {
            get
            {
                return this.masterRootWorkItem;
            }
        }
    }
}
