using System;
using LorreNor.Shared;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
	/// <summary>
	/// Запрос на выполнение опубликованного узла навигации другой подсистемы и его результат.
	/// </summary>
	public class NavigationNodeExecutingPack
	{
		/// <summary>
		/// Создает запрос на выполнение узла.
		/// </summary>
		/// <param name="subsystemIntegrationName">Имя вызываемой подсистемы.</param>
		/// <param name="nodePublicName">Публичное имя узла.</param>
		/// <param name="executionContext">Контекст с входными параметрами узла.</param>
		/// <param name="resultContext">Контекст, в который копируются выходные параметры узла.</param>
		/// <param name="parentSmartPartId">Окно, из которого выполняется вызов (Guid.Empty - без окна).</param>
		public NavigationNodeExecutingPack(string subsystemIntegrationName, string nodePublicName,
			IDataContext executionContext, IDataContext resultContext, Guid parentSmartPartId)
		{
			SubsystemIntegrationName = subsystemIntegrationName;
			NodePublicName = nodePublicName;
			ExecutionContext = executionContext;
			ResultContext = resultContext;
			ParentSmartPartId = parentSmartPartId;
		}

		/// <summary>
		/// Имя вызываемой подсистемы.
		/// </summary>
		public string SubsystemIntegrationName { get; private set; }

		/// <summary>
		/// Публичное имя узла.
		/// </summary>
		public string NodePublicName { get; private set; }

		/// <summary>
		/// Контекст с входными параметрами узла.
		/// </summary>
		public IDataContext ExecutionContext { get; private set; }

		/// <summary>
		/// Контекст выходных параметров узла.
		/// </summary>
		public IDataContext ResultContext { get; private set; }

		/// <summary>
		/// Окно, из которого выполняется вызов.
		/// </summary>
		public Guid ParentSmartPartId { get; private set; }

		/// <summary>
		/// Узел выполнен успешно.
		/// </summary>
		public bool Successed { get; private set; }

		/// <summary>
		/// Ошибка выполнения узла.
		/// </summary>
		public Exception Error { get; private set; }

		/// <summary>
		/// Устанавливает результат выполнения.
		/// </summary>
		public void UpdateResult(Exception error, bool successed)
		{
			Error = error;
			Successed = successed;
		}
	}
}
