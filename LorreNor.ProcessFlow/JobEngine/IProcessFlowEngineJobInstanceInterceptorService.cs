namespace LorreNor.ProcessFlow.JobEngine
{
	using System.Collections.Generic;

	/// <summary>
	/// Сервис движка процессов в среде автоматического задания.
	/// </summary>
	public interface IProcessFlowEngineJobInstanceInterceptorService
	{
		/// <summary>
		/// Запускает модель в контексте профилей автоматического задания.
		/// </summary>
		void ExecuteModel(List<ProcessFlowJobProfile> profiles, ModelEnqueueDescription description);
	}
}
