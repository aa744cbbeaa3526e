namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Модель поведения порта. Значения не названы вызывающим кодом.
	/// </summary>
	public enum PortBehavior
	{
	}
}
