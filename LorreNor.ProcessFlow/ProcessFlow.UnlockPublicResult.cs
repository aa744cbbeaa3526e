namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Результат разблокировки операции. Значения не названы вызывающим кодом.
	/// </summary>
	public enum UnlockPublicResult
	{
	}
}
