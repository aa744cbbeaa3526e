namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Сервис движка процессов.
	/// </summary>
	public interface IProcessFlowEngineService
	{
	}
}
