using System;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Результат завершения разблокировки ЗОШД.
	/// </summary>
	public sealed class LockOperationResultPublicInfo
	{
		/// <summary>
		/// Gets or sets идентификатор операции.
		/// </summary>
		public Guid OperationId { get; set; }

		/// <summary>
		/// Смог ли текущий пользователь завершить ЗОШД.
		/// </summary>
		public bool Result { get; set; }

		/// <summary>
		/// Creates an new instance of <see cref="LockOperationResultPublicInfo"/>.
		/// </summary>
		public LockOperationResultPublicInfo()
		{ }
	}
}
