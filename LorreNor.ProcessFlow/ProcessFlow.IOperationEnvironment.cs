namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Окружение выполняющейся операции (реализует движок).
	/// </summary>
	public interface IOperationEnvironment
	{
	}
}
