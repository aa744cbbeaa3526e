namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Состояние стадии операции.
	/// </summary>
	public enum OperationStageStatus
	{
		Created,
	}
}
