using System;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Общий случай описания разблокируемой сущности.
	/// </summary>
	public sealed class UnlockOperationPublicDescription
	{
		/// <summary>
		/// Gets or sets идентификатор операции.
		/// </summary>
		public Guid OperationId { get; set; }

		/// <summary>
		/// Gets or sets идентификатор разблокировщика.
		/// </summary>
		public string LockedToUserSid { get; set; }
	}

	/// <summary>
	/// Результат разблокировки.
	/// </summary>
	public sealed class UnlockOperationResultPublicInfo
	{
		/// <summary>
		/// Gets or sets идентификатор операции.
		/// </summary>
		public Guid OperationId { get; set; }

		/// <summary>
		/// Результат разблокировки.
		/// </summary>
		public UnlockPublicResult Result { get; set; }
	}
}
