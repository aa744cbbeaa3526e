using System;
using LorreNor.Catalog;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Описывает стадию операции.
	/// </summary>
	[Serializable]
	public class OperationStage
	{
		/// <summary>
		/// Имя обработанного пакета.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Gets or sets состояние выполненного пакета.
		/// </summary>
		public OperationStageStatus Status { get; set; }

		/// <summary>
		/// Gets or sets предыдущее состояние пакета для последующего изменения состояния.
		/// </summary>
		public OperationStageStatus LastStatus { get; internal set; }

		/// <summary>
		/// Gets or sets факт отправки после изменения.
		/// </summary>
		public bool IsPublished { get; internal set; }

		/// <summary>
		/// Контейнер с данными стадии операции.
		/// </summary>
		public DataContainer Data { get; private set; }

		/// <summary>
		/// This is internal. The name must be non-null and non-empty, although whitespace passes,
		/// and the data container must be non-null.
		/// </summary>
		internal OperationStage(string name, DataContainer dataContainer)
		{
			if (String.IsNullOrEmpty(name))
				throw new ArgumentException("Пустое или не заданное имя стадии запрещено.", "name");

			if (dataContainer == null)
				throw new ArgumentNullException("dataContainer");

			Name = name;
			// A new stage starts as Created. LastStatus and IsPublished keep their default values
			// until internal code sets them.
			Status = OperationStageStatus.Created;
			Data = dataContainer; 
		}
	}
}
