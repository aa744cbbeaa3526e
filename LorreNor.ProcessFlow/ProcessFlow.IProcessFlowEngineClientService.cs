namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Сервис движка процессов в Едином Клиентском Приложении.
	/// </summary>
	public interface IProcessFlowEngineClientService
	{
		/// <summary>
		/// Запускает интерактивный шаг.
		/// </summary>
		OperationToken ExecuteInteractiveStep(ModelEnqueueDescription description);

		/// <summary>
		/// Попытка перевести операцию пользователя в активный режим.
		/// </summary>
		bool TryActivateUserOperation(OperationToken operationToken);
	}
}
