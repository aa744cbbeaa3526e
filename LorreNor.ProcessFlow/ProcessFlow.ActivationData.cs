namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Данные активации операции.
	/// </summary>
	[System.Serializable]
	public sealed class ActivationData
	{
	}
}
