using System;
using System.Diagnostics.CodeAnalysis;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Описывает параметры операции.
	/// </summary>
	[Serializable]
	public sealed class OperationContext
	{
		/// <summary>
		/// Gets признак операция перешла в состояние "Вне обслуживания"(некорректная операция).
		/// </summary>
		public bool OutOfService { get; internal set; }

		/// <summary>
		/// Gets примари-активити операции.
		/// </summary>
		public ActivationData PrimaryActivationData { get; internal set; }

		/// <summary>
		/// Gets корректная версия операции.
		/// </summary>
		public string OperationStateVersion { get; internal set; }

		/// <summary>
		/// Gets актуальная версия операции.
		/// </summary>
		public string OperationActualVersion { get; internal set; }

		/// <summary>
		/// Gets МДВ в которое операция будет повторно выполнена.
		/// </summary>
		public DateTime ResumeDateTime { get; internal set; }

		/// <summary>
		/// Gets состояние операции.
		/// </summary>
		public OperationState State { get; internal set; }

		/// <summary>
		/// Gets контекст структуры.
		/// </summary>
		public StructureContext StructureContext { get; internal set; }
	}
}
