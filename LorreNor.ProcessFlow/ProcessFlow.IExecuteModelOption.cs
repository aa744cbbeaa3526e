namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Опция запуска модели (маркер).
	/// </summary>
	public interface IExecuteModelOption
	{
	}
}
