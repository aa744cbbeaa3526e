using System;
using System.Collections.Generic;
using LanneTra.Configuration;
using LorreNor.Uc.Configuration;
using Microsoft.Practices.CompositeUI;

namespace LorreNor.CorLib.Uc.Infrastructure.Interface.Services
{
    /// <summary>
    /// Сервис интеграции с помощником (EnterpriseProcAssistant) для подсчета рейтинга: когда рейтинг включен в конфигурации
    /// (CSC.Rating.Enable), запоминает выполняемые пользователем задачи до передачи помощнику, метаданные рейтинга
    /// и последний результат, который помощник вернул.
    /// </summary>
    internal sealed class UcRatingIntegrationService : IUcRatingIntegrationService
    {
        private readonly WorkItem rootWorkItem;
        private readonly List<ExecuteNodeInfo> executedNodes = new List<ExecuteNodeInfo>();

        public UcRatingIntegrationService(WorkItem rootWorkItem)
        {
            this.rootWorkItem = rootWorkItem ?? throw new ArgumentNullException(nameof(rootWorkItem));
        }

        /// <summary>
        /// Главное окно приложения (после <see cref="InitializeUi"/>).
        /// </summary>
        public System.Windows.Forms.Form Parent { get; private set; }

        public object RatingMetadata { get; private set; }

        public int LastResult { get; private set; }

        public object LastRelatedData { get; private set; }

        /// <summary>
        /// Задачи, выполненные с включенным рейтингом и еще не переданные помощнику.
        /// </summary>
        public IList<ExecuteNodeInfo> ExecutedNodes
        {
            get
            {
                lock (this.executedNodes)
                    return this.executedNodes.ToArray();
            }
        }

        private static bool Enabled => ConfigurationDeclaration.Take<CorLibUcConfiguration>().RatingEnabled;

        public void InitializeUi(WorkItem rootWorkItem, System.Windows.Forms.Form parent)
        {
            if (rootWorkItem == null) throw new ArgumentNullException(nameof(rootWorkItem));
            this.Parent = parent ?? throw new ArgumentNullException(nameof(parent));
        }

        public void OnExecuteNode(ExecuteNodeInfo nodeInfo)
        {
            if (nodeInfo == null || !Enabled)
                return;
            lock (this.executedNodes)
                this.executedNodes.Add(nodeInfo);
        }

        public void SetStoreRatingResult(int result, object relatedData)
        {
            this.LastResult = result;
            this.LastRelatedData = relatedData;
            lock (this.executedNodes)
                this.executedNodes.Clear();
        }

        public void SetRatingMetadata(object ratingMetadata)
        {
            this.RatingMetadata = ratingMetadata;
        }
    }
}
