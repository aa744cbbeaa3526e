namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Причина размещения модели. Значения не названы вызывающим кодом.
	/// </summary>
	public enum EnqueueReason
	{
	}
}
